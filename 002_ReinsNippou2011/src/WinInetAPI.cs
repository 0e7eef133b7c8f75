/*
 * Walks the whole WinInet URL cache with FindFirstUrlCacheEntry and FindNextUrlCacheEntry. One
 * unmanaged buffer is reused for every entry and grown whenever the API reports it is too small.
 * Each entry is copied into a managed struct and kept when its source URL contains the given text.
 * The finally block releases both the enumeration handle and the buffer, even when an exception is
 * thrown.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace WebCacheTool
{
    /// <summary>
    /// IE（WinInet）のキャッシュを調べる。
    /// </summary>
    public static class WinInetAPI
    {
        /// <summary>
        /// The layout must match the native INTERNET_CACHE_ENTRY_INFO field for field. The string
        /// fields point into the same buffer, after the fixed part, which is why one entry can need
        /// more bytes than the struct itself.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct INTERNET_CACHE_ENTRY_INFO
        {
            public int dwStructSize;
            public string lpszSourceUrlName;
            public string lpszLocalFileName;
            public int CacheEntryType;
            public int dwUseCount;
            public int dwHitRate;
            public int dwSizeLow;
            public int dwSizeHigh;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ExpireTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
            public IntPtr lpHeaderInfo;
            public int dwHeaderInfoSize;
            public string lpszFileExtension;
            public int dwExemptDelta;
        }

        /// <summary>
        /// The call fails with this code when the buffer is too small, and it writes the needed
        /// byte count into the size argument.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr FindFirstUrlCacheEntry(string lpszUrlSearchPattern, IntPtr lpFirstCacheEntryInfo, ref int lpcbCacheEntryInfo);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool FindNextUrlCacheEntry(IntPtr hEnumHandle, IntPtr lpNextCacheEntryInfo, ref int lpcbCacheEntryInfo);

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool FindCloseUrlCache(IntPtr hEnumHandle);

        /// <summary>
        /// キャッシュのエントリのうち、URL に url を含むものをすべて返す。
        /// </summary>
        public static ArrayList FindUrlCacheEntries(string url)
        {
            ArrayList entries = new ArrayList();
            int capacity = 4096;
            IntPtr buffer = Marshal.AllocHGlobal(capacity);
            IntPtr find = IntPtr.Zero;
            try
            {
                int size = capacity;
                // A null pattern asks for every entry, and the URL filter is applied afterwards in
                // managed code.
                find = FindFirstUrlCacheEntry(null, buffer, ref size);
                // The buffer is grown to the size reported back and the call is retried once. Any
                // other failure, such as an empty cache, leaves find at zero, and an empty list is
                // returned.
                if (find == IntPtr.Zero && Marshal.GetLastWin32Error() == ERROR_INSUFFICIENT_BUFFER)
                {
                    buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)size);
                    capacity = size;
                    find = FindFirstUrlCacheEntry(null, buffer, ref size);
                }
                bool found = find != IntPtr.Zero;
                while (found)
                {
                    // PtrToStructure copies the strings into managed memory, so the stored entry
                    // stays valid after the buffer is overwritten.
                    INTERNET_CACHE_ENTRY_INFO entry = (INTERNET_CACHE_ENTRY_INFO)Marshal.PtrToStructure(buffer, typeof(INTERNET_CACHE_ENTRY_INFO));
                    // The match is a case-sensitive substring test. An empty url matches every
                    // entry, and entries without a source URL are skipped.
                    if (entry.lpszSourceUrlName != null && entry.lpszSourceUrlName.IndexOf(url) >= 0)
                    {
                        entries.Add(entry);
                    }
                    // The size is reset each time because the previous call overwrote it. Without
                    // the reset, a small earlier entry would cap the buffer size passed for the
                    // next one.
                    size = capacity;
                    found = FindNextUrlCacheEntry(find, buffer, ref size);
                    // Any other failure, including reaching the end of the cache, ends the loop.
                    if (!found && Marshal.GetLastWin32Error() == ERROR_INSUFFICIENT_BUFFER)
                    {
                        // ReAllocHGlobal may move the block, so the new pointer is kept and the
                        // finally block frees the right one.
                        buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)size);
                        capacity = size;
                        found = FindNextUrlCacheEntry(find, buffer, ref size);
                    }
                }
            }
            finally
            {
                if (find != IntPtr.Zero)
                {
                    FindCloseUrlCache(find);
                }
                Marshal.FreeHGlobal(buffer);
            }
            return entries;
        }
    }
}
