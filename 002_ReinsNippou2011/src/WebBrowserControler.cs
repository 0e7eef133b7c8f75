/*
 * Lets a WebBrowser control's download-control flags be changed by putting this COM-visible object
 * in place of the control's OLE client site. IE then asks this object for the DLCONTROL ambient
 * property. Setting DlControl stores the flags and calls Apply, and Apply also runs when the
 * control's handle is created. Apply swaps this object in as the client site, keeping the original
 * so that IOleClientSite calls can be forwarded, and then tells the control that the property
 * changed. When there is no ActiveX control, the flags are only stored.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WebBrowserApp
{
    /// <summary>
    /// ダウンロード制御フラグ（DISPID_AMBIENT_DLCONTROL）。
    /// </summary>
    [Flags]
    public enum DLCTL : int
    {
        DLIMAGES = 0x00000010,
        VIDEOS = 0x00000020,
        BGSOUNDS = 0x00000040,
    }

    /// <summary>
    /// WebBrowser のクライアントサイトに割り込み、アンビエントプロパティ DLCONTROL で画像などの
    /// ダウンロードを切り替える。そのほかのサイトへの呼び出しは元のクライアントサイトに渡す。
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class WebBrowserControler : IOleClientSite
    {
        /// <summary>
        /// IE reads the ambient property through this object's IDispatch under this ID. The DispId
        /// attribute on AmbientDlControl binds the method to it.
        /// </summary>
        private const int DISPID_AMBIENT_DLCONTROL = -5512;

        private readonly WebBrowser browser;
        /// <summary>
        /// This stays null until Apply first swaps the site. The forwarding members below rely on
        /// it being set.
        /// </summary>
        private IOleClientSite originalSite;
        // IE の既定: 画像、動画、背景音を読み込む
        private DLCTL dlControl = DLCTL.DLIMAGES | DLCTL.VIDEOS | DLCTL.BGSOUNDS;

        public WebBrowserControler(WebBrowser browser)
        {
            this.browser = browser;
            // ActiveX はハンドル作成時にできるので、その時点でも設定を渡す
            browser.HandleCreated += delegate { Apply(); };
        }

        /// <summary>
        /// A value set before the handle exists is only stored, and the HandleCreated hook applies
        /// it later.
        /// </summary>
        public DLCTL DlControl
        {
            get { return dlControl; }
            set
            {
                dlControl = value;
                Apply();
            }
        }

        /// <summary>IE がアンビエントプロパティを問い合わせるときに IDispatch から呼ばれる。</summary>
        [DispId(DISPID_AMBIENT_DLCONTROL)]
        public int AmbientDlControl()
        {
            // For example, setting DlControl to VIDEOS | BGSOUNDS returns 0x60, which has no
            // DLIMAGES bit.
            return (int)dlControl;
        }

        private void Apply()
        {
            IOleObject ole;
            try
            {
                ole = browser.ActiveXInstance as IOleObject;
            }
            catch (NotSupportedException)
            {
                // ActiveX の IE がない WebBrowser（Mono）では、フラグを覚えておくだけ
                return;
            }
            if (ole == null)
            {
                // There is no ActiveX object yet, for example before the handle exists, so the
                // stored flags wait for HandleCreated.
                return;
            }
            // The site is swapped only once. A second swap would record this object as its own
            // original site, and the forwarded calls would then call themselves.
            if (originalSite == null)
            {
                ole.GetClientSite(out originalSite);
                ole.SetClientSite(this);
            }
            ((IOleControl)ole).OnAmbientPropertyChange(DISPID_AMBIENT_DLCONTROL);
        }

        /// <summary>
        /// These forward unchanged to the container's own site, so only the ambient property
        /// behaves differently.
        /// </summary>
        int IOleClientSite.SaveObject() { return originalSite.SaveObject(); }
        int IOleClientSite.GetMoniker(uint dwAssign, uint dwWhichMoniker, out object ppmk) { return originalSite.GetMoniker(dwAssign, dwWhichMoniker, out ppmk); }
        int IOleClientSite.GetContainer(out object ppContainer) { return originalSite.GetContainer(out ppContainer); }
        int IOleClientSite.ShowObject() { return originalSite.ShowObject(); }
        int IOleClientSite.OnShowWindow(bool fShow) { return originalSite.OnShowWindow(fShow); }
        int IOleClientSite.RequestNewObjectLayout() { return originalSite.RequestNewObjectLayout(); }
    }

    /// <summary>
    /// Calls go by vtable slot, so the methods must stay in the COM order of IOleClientSite.
    /// PreserveSig returns the HRESULT instead of throwing.
    /// </summary>
    [ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleClientSite
    {
        [PreserveSig] int SaveObject();
        [PreserveSig] int GetMoniker(uint dwAssign, uint dwWhichMoniker, [MarshalAs(UnmanagedType.Interface)] out object ppmk);
        [PreserveSig] int GetContainer([MarshalAs(UnmanagedType.Interface)] out object ppContainer);
        [PreserveSig] int ShowObject();
        [PreserveSig] int OnShowWindow(bool fShow);
        [PreserveSig] int RequestNewObjectLayout();
    }

    [ComImport, Guid("00000112-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOleObject
    {
        /// <summary>
        /// These are the first two slots of IOleObject. Declaring only leading slots works because
        /// later slots are never called.
        /// </summary>
        [PreserveSig] int SetClientSite(IOleClientSite pClientSite);
        [PreserveSig] int GetClientSite(out IOleClientSite ppClientSite);
    }

    [ComImport, Guid("B196B288-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOleControl
    {
        [PreserveSig] int GetControlInfo(IntPtr pCI);
        [PreserveSig] int OnMnemonic(IntPtr pMsg);
        [PreserveSig] int OnAmbientPropertyChange(int dispID);
    }
}
