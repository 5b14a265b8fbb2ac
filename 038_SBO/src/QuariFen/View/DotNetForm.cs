namespace SBO.QuariFen.View
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    using Control;

    using UI;

    using SAPbouiCOM;

    using DefaultWindowPosition = Model.DefaultWindowPosition;

    #endregion

    /// <summary>
    ///     This is the base class to create dotnet form to use in SapBusinessOne
    /// </summary>
    public class DotNetForm : UserControl
    {
        #region  Fields

        /// <summary>
        /// Open hosted forms, looked up by the unique ID of their parent B1 form. Entries are added
        /// on the form's own UI thread and removed from the close handler.
        /// </summary>
        private static readonly List<DotNetForm> Forms = new List<DotNetForm>();
        public B1Form ParentB1Form;
        public object AdditionalParamatersForOnFormLoad;
        private Point _location;
        private string _formType, _formName;
        private IntPtr _parentForm;
        private int _width, _height;
        private SAPbouiCOM.BoFormBorderStyle _formBorderStyle;
        private IContainer components;
        private DefaultWindowPosition _defaultWindowPosition;
        private BoFormStateEnum _formState;
        private string _guid;
        private Point _size;
        private bool _docked = true;
        private Action<B1Form> _additionalDesign;
        #endregion

        protected DotNetForm()
        {
            InitializeComponent();
            // Turns off cross-thread call checks, because each form runs its own message loop on a
            // separate STA thread while other threads still reach into its controls.
            CheckForIllegalCrossThreadCalls = false;
        }

        // ReSharper disable InconsistentNaming
        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        // ReSharper restore InconsistentNaming

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Should the function dispose all resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion

        #region  Events and Delegates

        public delegate void FormLoadedEventHandler(DotNetForm sender, EventArgs e);

        private delegate void InvokeFormActivateEventHandler();

        private delegate void InvokeResizedEventHandler();

        public event FormLoadedEventHandler FormLoaded;

        #endregion

        /// <summary>
        /// Returns the first match, or null when no open form has that parent UID.
        /// </summary>
        public static DotNetForm GetFormsByUniqueId(string uniqueId)
        {
            return Forms.FirstOrDefault(dotNetForm => dotNetForm.ParentB1Form.UniqueID == uniqueId);
        }

        /// <summary>
        /// Disposes the form before dropping it from the list; unknown IDs are ignored.
        /// </summary>
        public static void FormClosed(string uniqueId)
        {
            DotNetForm dotNetForm = GetFormsByUniqueId(uniqueId);

            if (dotNetForm != null)
            {
                dotNetForm.Dispose();
                Forms.Remove(dotNetForm);
            }
        }

        protected virtual void InitComponents()
        {
        }

        #region Methods

        /// <summary>
        ///     Open a .Net Windows Forms in an embeded Sap Business One form
        /// </summary>
        /// <param name="formType">FormType define the Forms XML filename</param>
        /// <param name="formName">Set the title of the Sap Form.</param>
        /// <param name="width">Sap Business One Form width</param>
        /// <param name="height">Sap Business One Form height</param>
        /// <param name="boFormBorderStyle">Form border style</param>
        /// <param name="defaultWindowPosition">The default window position (Centered, Right bottom corner)</param>
        /// <param name="formState">If the form should open as minimized, maximized or normal size</param>
        /// <param name="location">If the form is not Centered nor in a corner this is the location of the form</param>
        /// <param name="size">If the form is not Centered nor in a corner this is the size of the form</param>
        /// <param name="additionalDesign">Use this to do some additional design. ( E.g. add controls to formen)</param>
        /// <param name="additionalParamatersForOnFormLoad">Send a object to the form. This object can be read first in the OnFormLoad</param>
        /// <param name="loadFromXml">Dont use this.</param>
        public B1Form OpenForm(string formType, string formName, int width, int height,
            SAPbouiCOM.BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition,
            BoFormStateEnum formState, Point location, Point size, Action<B1Form> additionalDesign = null,
            object additionalParamatersForOnFormLoad = null, bool loadFromXml = true)
        {
            // The overload with an explicit location and size turns docking off, so the control
            // keeps that size and does not fill the parent.
            _docked = false;
            _size = size;
            _location = location;
            return OpenForm(formType, formName, width, height, boFormBorderStyle, defaultWindowPosition, formState, additionalDesign, additionalParamatersForOnFormLoad, loadFromXml);
        }

        public B1Form OpenForm(string formType, string formName, int width, int height, SAPbouiCOM.BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState, Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null, bool loadFromXml = true)
        {
            _additionalDesign = additionalDesign;
            _formState = formState;
            _defaultWindowPosition = defaultWindowPosition;
            _formBorderStyle = boFormBorderStyle;
            _formType = formType;
            _formName = formName;
            _height = height;
            _width = width;
            AdditionalParamatersForOnFormLoad = additionalParamatersForOnFormLoad;
            // The GUID is used as a temporary window title so ShowForm can find the native window
            // handle by its caption.
            _guid = Guid.NewGuid().ToString();
            var uid = B1Form.GenerateUniqueFormUid(_formType);

            if (loadFromXml)
            {
                ParentB1Form = B1Form.GetFromXml(_formType);
            }

            if (ParentB1Form == null)
            {
                ParentB1Form = new B1Form(uid, _guid, _formType, _formBorderStyle, _width, _height)
                {
                    SupportedModes = BoAutoFormMode.afm_Ok
                };
            }
            else
            {
                // A form loaded from XML also gets the GUID as its title so the window search
                // works; the real title is set once the window is found.
                ParentB1Form.Title = _guid;
            }

            // Kept hidden until the native window is found and the control has been placed inside
            // it.
            ParentB1Form.Visible = false;

            // The control runs on its own background STA thread with its own message loop, so this
            // method returns before the form has loaded.
            var thread = new Thread(new ThreadStart(ShowForm));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return ParentB1Form;
        }

        
        public void OnFormLoaded(EventArgs e)
        {
            FormLoadedEventHandler handler = FormLoaded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ShowForm()
        {
            try
            {
                // Finds the parent window by the GUID title. Any failure goes to Addon.ShowError
                // and the form is never registered.
                _parentForm = FindSapWindows.FindWindow(_guid);

                if (_parentForm == IntPtr.Zero)
                {
                    throw new Exception("Could not find the form created");
                }

                // The real title can only be set after the lookup, since the lookup depends on the
                // GUID caption.
                ParentB1Form.Title = _formName;
                ParentB1Form.Visible = true;

                switch (_defaultWindowPosition)
                {
                    case DefaultWindowPosition.Centered:
                        ParentB1Form.Centrer();
                        break;
                }

                ParentB1Form.State = _formState;

                // Makes the control a native child of the B1 window; ChangeStyle is applied to
                // that parent window.
                SetParent(Handle, _parentForm);

                ChangeStyle(_parentForm);
                InitComponents();

                if (_docked)
                {
                    Dock = DockStyle.Fill;
                }
                else
                {                    
                    Size = new Size(_size);
                    Location = _location;
                }
                Resized();

                Show();

                // Registered only after a successful setup, so a failed open can never be found by
                // GetFormsByUniqueId.
                Forms.Add(this);
                // In design notification mode the extra design is applied while the form is frozen
                // and saved to XML; UnFreeze runs even if the callback throws.
                if (ParentB1Form.CurrentlyInDesignNotificationMode && _additionalDesign != null)
                {
                    try
                    {
                        ParentB1Form.Freeze();
                        _additionalDesign(ParentB1Form);
                        ParentB1Form.SaveToXML();
                    }
                    finally
                    {
                        ParentB1Form.UnFreeze();
                    }
                }

                OnFormLoaded(new EventArgs());
                System.Windows.Forms.Application.ThreadException += ApplicationThreadException;
                var context = new ApplicationContext();
                // Blocks this thread in its own message loop for as long as the control lives.
                System.Windows.Forms.Application.Run(context);
            }
            catch (Exception exception)
            {
                Addon.ShowError(exception);
            }
        }

        private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logging.Log.WriteDefaultLogEntry($"An unhandled ThreadException happened in the hosted .Net Form: {e}");
        }

        /// <summary>
        /// Can be called from any thread; the call is moved onto the control's thread.
        /// </summary>
        public void Active()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeFormActivateEventHandler(Active));
                return;
            }

            Refresh();
        }

        public void Resized()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeResizedEventHandler(Resized));
                return;
            }

            // Follows the parent form's client size only when docked; a control with a fixed size
            // keeps its size.
            if (_docked)
            {
                Size = new Size(ParentB1Form.ClientWidth, ParentB1Form.ClientHeight);
            }
            Refresh();
        }

        /// <summary>
        /// Adds style bit 0x02000000 to the window style (index -16) unless it is already set.
        /// </summary>
        private void ChangeStyle(IntPtr window)
        {

            var ret = GetWindowLong(window, -16);

            if ((ret & 0x02000000L) != 0)
                return;
            SetWindowLong(window, -16, (IntPtr)(ret | 0x02000000));
        }

        #endregion
        
    }
}
