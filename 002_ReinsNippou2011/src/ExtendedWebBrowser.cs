/*
 * Extends the WinForms WebBrowser so a host can receive IE's NewWindow2 and WindowClosing events
 * and reach the Application and RegisterAsBrowser properties. When the control creates its sink, a
 * private sink object is attached to the ActiveX instance's DWebBrowserEvents2 connection point.
 * DetachSink disconnects it before the base detach runs. Each COM callback is raised as a managed
 * event through the protected On methods. For NewWindow2, the handler's ppDisp and Cancel values
 * are copied back into the ref parameters, so a handler can redirect or block a popup.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// NewWindow2 の引数。ppDisp に別のブラウザの Application を渡すと、ポップアップはそのブラウザの中に開く。
/// </summary>
public class WebBrowserNewWindow2EventArgs : CancelEventArgs
{
    public WebBrowserNewWindow2EventArgs(object ppDisp, bool cancel) : base(cancel)
    {
        this.ppDisp = ppDisp;
    }

    public object ppDisp { get; set; }
}

public delegate void WebBrowserNewWindow2EventHandler(object sender, WebBrowserNewWindow2EventArgs e);

namespace WebBrowserApp
{
    /// <summary>
    /// IE の WebBrowser に、WinForms が通さない NewWindow2 と WindowClosing のイベント、
    /// Application と RegisterAsBrowser を足したもの。イベントは ActiveX の接続ポイントから受け取る。
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        private AxHost.ConnectionPointCookie cookie;
        private WebBrowserEvents2Sink sink;

        public event WebBrowserNewWindow2EventHandler NewWindow2;
        public event EventHandler WindowClosing;

        /// <summary>IE 本体の自動化オブジェクト（IWebBrowser2.Application）。</summary>
        public object Application
        {
            // ActiveXInstance is cast to the IDispatch-based IWebBrowser2 declared below, so the
            // property is read by DispId; if the instance is null the access throws.
            get { return ((IWebBrowser2)this.ActiveXInstance).Application; }
        }

        /// <summary>名前付きウィンドウを開くときに、このブラウザを探せるようにする。</summary>
        public bool RegisterAsBrowser
        {
            get { return ((IWebBrowser2)this.ActiveXInstance).RegisterAsBrowser; }
            set { ((IWebBrowser2)this.ActiveXInstance).RegisterAsBrowser = value; }
        }

        protected override void CreateSink()
        {
            base.CreateSink();
            sink = new WebBrowserEvents2Sink(this);
            // The cookie is kept so that DetachSink can disconnect this exact connection.
            cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, sink, typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            // The null check lets DetachSink run when no connection exists, and clearing the field
            // keeps a later call from disconnecting twice.
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }

        protected virtual void OnNewWindow2(WebBrowserNewWindow2EventArgs e)
        {
            if (NewWindow2 != null)
            {
                NewWindow2(this, e);
            }
        }

        protected virtual void OnWindowClosing(EventArgs e)
        {
            if (WindowClosing != null)
            {
                WindowClosing(this, e);
            }
        }

        [ClassInterface(ClassInterfaceType.None)]
        private class WebBrowserEvents2Sink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly ExtendedWebBrowser browser;

            public WebBrowserEvents2Sink(ExtendedWebBrowser browser)
            {
                this.browser = browser;
            }

            /// <summary>
            /// The ref values are wrapped in event args, handlers may change them, and the results
            /// are written back to IE; e.g. a handler that sets Cancel to true makes cancel true on
            /// return.
            /// </summary>
            public void NewWindow2(ref object ppDisp, ref bool cancel)
            {
                WebBrowserNewWindow2EventArgs e = new WebBrowserNewWindow2EventArgs(ppDisp, cancel);
                browser.OnNewWindow2(e);
                ppDisp = e.ppDisp;
                cancel = e.Cancel;
            }

            /// <summary>
            /// Only an empty EventArgs is raised: isChildWindow is dropped and cancel is left as IE
            /// passed it, so handlers cannot stop the close here.
            /// </summary>
            public void WindowClosing(bool isChildWindow, ref bool cancel)
            {
                browser.OnWindowClosing(EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// IE calls these members by the DispId values, not by their names, so each DispId must stay as
    /// declared.
    /// </summary>
    [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
    internal interface DWebBrowserEvents2
    {
        [DispId(251)]
        void NewWindow2([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool cancel);

        [DispId(263)]
        void WindowClosing([In] bool isChildWindow, [In, Out] ref bool cancel);
    }

    /// <summary>
    /// Because this is an IDispatch interface, calls are made by DispId, so declaring only two
    /// members works without matching any vtable order.
    /// </summary>
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface IWebBrowser2
    {
        [DispId(200)]
        object Application { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(552)]
        bool RegisterAsBrowser { get; set; }
    }
}
