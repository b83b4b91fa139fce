/*
 * Wraps a native dialog so script code can build, show and react to a GUI dialog. The constructor
 * allocates and constructs the native dialog, wraps its window and control list, registers the
 * wrapper under a fresh index in ScriptingEngine.s_dialogs and the static MGUIDialogs list, and
 * gives the native side an event handler carrying that index. Native events come back through
 * OnEvent, which either raises DialogEvent for subscribers or calls the typed handler of the
 * control that fired. Most properties forward straight to Module1 calls or read bytes of the
 * native dialog, through m_guiDialog or the window pointer, both of which disposal releases.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    /// Dialogs are windows that can receive a focus and can hold child GUI Controls \n    Dialogs can only be manually created but are automatically deleted and should not be deleted with `delete`.
    /// </summary>  
    public partial class MGUIDialog : Component
    {
		#region Declarations and Constructors

        /// <summary>
        /// Wraps the controls of this native dialog; the constructor builds it from the same dialog
        /// pointer.
        /// </summary>
        internal MGUIControlsList m_controlsList;
        /// <summary>
        /// Native dialog that this wrapper destroys and nulls in ReleaseNativeDialog when
        /// needToDelete is true.
        /// </summary>
        internal unsafe CREDialog* m_guiDialog;
        /// <summary>
        /// Wrapper around the dialog's own native window; the visibility, enabled and focus members
        /// below go through its m_guiWindow.
        /// </summary>
        internal MGUIWindow		m_Window;
        /// <summary>
        /// Native handler object handed to the dialog; the only field set on it here is
        /// DialogIndex.
        /// </summary>
        internal unsafe DialogEventHandler* m_eventHandler;
        /// <summary>
        /// Keeps a strong reference to every dialog not yet released, so a dialog stays reachable
        /// until it is disposed; ReleaseNativeDialog removes it.
        /// </summary>
        public static ArrayList MGUIDialogs = new ArrayList();
        /// <summary>
        /// True when this wrapper must destroy the native dialog on release; the constructor always
        /// sets it.
        /// </summary>
        internal bool needToDelete = false;
        /// <summary>
        /// Set after the first release so later Dispose calls skip the body of ReleaseNativeDialog.
        /// </summary>
        internal bool disposed;
        /// <summary>
        /// Key of this dialog in ScriptingEngine.s_dialogs, taken from the engine-wide counter
        /// s_dialogIndex.
        /// </summary>
        internal int myIndex;

        /// <summary>Makes the native dialog and its window, registers the dialog and hooks the native event handler to OnEvent.</summary>
        public unsafe MGUIDialog()
        {
            // Requests 64 bytes of native memory; the native dialog constructor runs only when
            // that request returned a non-null pointer.
            CREDialog* dialog = (CREDialog*)Module1.@new(64);
            if (dialog != null)
            {
                dialog = Module1.DialogConstructor(dialog);
            }
            m_guiDialog = dialog;
            needToDelete = true;
            m_controlsList = new MGUIControlsList(dialog);
            m_Window = new MGUIWindow(Module1.DialogGetWindow(dialog));
            // Takes the current counter value and then increments it, so each dialog gets a
            // distinct key; a counter of 5 gives this dialog 5 and leaves 6 for the next one.
            myIndex = ScriptingEngine.s_dialogIndex;
            ScriptingEngine.s_dialogIndex++;
            ScriptingEngine.s_dialogs.Add(myIndex, this);
            MGUIDialogs.Add(this);
            // Allocates a 4-byte native handler whose DialogIndex identifies the dialog by its
            // s_dialogs key rather than by a managed reference.
            DialogEventHandler* handler = (DialogEventHandler*)Module1.@new(4);
            handler->DialogIndex = myIndex;
            m_eventHandler = handler;
            // The handler is attached only after registration, so the index it carries is already
            // present in s_dialogs.
            Module1.DialogSetEventHandler(dialog, handler);
        }
		#endregion

		#region Callbacks
	    /// <summary>
	    /// Multicast delegate behind DialogEvent; null when no subscribers are attached.
	    /// </summary>
	    private SSystem_DialogEvent m_dialogEvent;
	    /// <summary>
	    /// Mirrors whether m_dialogEvent is non-null; OnEvent reads it to choose between raising
	    /// DialogEvent and calling per-control handlers.
	    /// </summary>
	    public bool hasDialogEventHandler = false;

		/// <summary>
		/// While any subscriber is attached, OnEvent raises only this event and never calls Click,
		/// CheckedChanged or the other typed control handlers.
		/// </summary>
		public event SSystem_DialogEvent DialogEvent
        {
            // Add and remove lock on the instance, so combining the delegate and updating
            // hasDialogEventHandler happen as one step.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_dialogEvent = (SSystem_DialogEvent)Delegate.Combine(m_dialogEvent, value);
                hasDialogEventHandler = m_dialogEvent != null;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_dialogEvent = (SSystem_DialogEvent)Delegate.Remove(m_dialogEvent, value);
                hasDialogEventHandler = m_dialogEvent != null;
            }
        }

        /// <summary>
        /// Copies the delegate to a local first, so a concurrent remove cannot null it between the
        /// check and the call.
        /// </summary>
        protected void raise_DialogEvent(uint value0, int value1, MGUIControl value2) {
            SSystem_DialogEvent eventHandler = m_dialogEvent;
            if (eventHandler != null) {
                eventHandler(value0, value1, value2);
            }
        }
		#endregion

		#region Properties
        public MGUIControlsList Controls
        {
            get
            {
                return m_controlsList;
            }
        }

        /// <summary>
        /// Each access goes straight to the native dialog; no value is cached in the wrapper, and
        /// the same holds for UserData and TextColor.
        /// </summary>
        public unsafe uint TextFont
        {
            get
            {
                return Module1.DialogGetTextFont(m_guiDialog);
            }
            set
            {
                Module1.DialogSetTextFont(m_guiDialog, value);
            }
        }

        public unsafe int UserData
        {
            get
            {
                return Module1.DialogGetUserData(m_guiDialog);
            }
            set
            {
                Module1.DialogSetUserData(m_guiDialog, value);
            }
        }

        public unsafe uint TextColor
        {
            get
            {
                return Module1.DialogGetTextColor(m_guiDialog);
            }
            set
            {
                Module1.DialogSetTextColor(m_guiDialog, value);
            }
        }

        public MGUIWindow Window
        {
            get
            {
                return m_Window;
            }
        }
		#endregion

		#region Visibility
        /// <summary>
        /// Shows the window and then calls BringToTop so it is also moved to the top; MakeHidden
        /// only hides and does not change the order.
        /// </summary>
        public virtual unsafe void MakeVisible()
        {
            Module1.WindowSetVisible(m_Window.m_guiWindow, true);
            this.BringToTop();
        }

        public virtual unsafe void MakeHidden()
        {
            Module1.WindowSetVisible(m_Window.m_guiWindow, false);
        }

        public unsafe void BringToTop()
        {
            Module1.GUIManagerBringToTop(Module1.GetGUIManager(), m_Window.m_guiWindow);
        }
		#endregion

		#region Properties from MGUIWindow
        /// <summary>
        /// These three use the wrapped window pointer rather than m_guiDialog and behave like the
        /// same properties on MGUIWindow.
        /// </summary>
        public unsafe bool Enabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.WindowGetEnabled(m_Window.m_guiWindow);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.WindowSetEnabled(m_Window.m_guiWindow, value);
            }
        }

        public unsafe bool Visible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.WindowGetVisible(m_Window.m_guiWindow);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.WindowSetVisible(m_Window.m_guiWindow, value);
            }
        }

        public unsafe bool Focusable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.WindowGetFocusable(m_Window.m_guiWindow);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.WindowSetFocusable(m_Window.m_guiWindow, value);
            }
        }
		#endregion
		#region More Properties
        public unsafe bool Minimized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.DialogGetMinimized(m_guiDialog);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.DialogSetMinimized(m_guiDialog, value);
            }
        }

        public unsafe int CaptionHeight
        {
            get
            {
                return Module1.DialogGetCaptionHeight(m_guiDialog);
            }
            set
            {
                Module1.DialogSetCaptionHeight(m_guiDialog, value);
            }
        }

        /// <summary>
        /// Reads X and Y from the native dialog and returns them as a vector with Z fixed at 0.
        /// </summary>
        public unsafe MVector LocationVector
        {
            get
            {
                return new MVector(Module1.DialogGetX(m_guiDialog), Module1.DialogGetY(m_guiDialog), 0f);
            }
            set
            {
                Vector* vector = value.m_vector;
                // Takes the second float of the native Vector (byte offset 4) as y and the first
                // as x; Z is ignored.
                float y = *(float*)((int)vector + 4);
                float x = *(float*)vector;
                // Casting truncates toward zero, so a vector of (12.7, -3.6) sets the location to
                // (12, -3).
                Module1.DialogSetLocation(m_guiDialog, (int)x, (int)y);
            }
        }

        public unsafe bool DrawBackground 
	    {
            [return: MarshalAs(UnmanagedType.U1)]
		    get
		    {
                // Reads the byte at offset 2 of the native dialog; any nonzero value counts as
                // true.
                return *((byte*)m_guiDialog + 2) == 0 ? false : true;
		    }
            [param: MarshalAs(UnmanagedType.U1)]
		    set
		    {
                *(bool*)((byte*)m_guiDialog + 2) = value;
		    }
	    }

        public unsafe bool Draggable 
	    {
            [return: MarshalAs(UnmanagedType.U1)]
		    get
		    {
                // Same scheme as DrawBackground, using the byte at offset 1.
                return *((byte*)m_guiDialog+1) == 0 ? false : true;
		    }
            [param: MarshalAs(UnmanagedType.U1)]
		    set
		    {
                *(bool*)((byte*)m_guiDialog + 1) = value;
		    }
	    }

        /// <summary>
        /// Width and height come back as X and Y with Z 0; the setter truncates like
        /// LocationVector, so (300.9, 200.2) gives a size of 300 by 200.
        /// </summary>
        public unsafe MVector SizeVector
        {
            get
            {
                return new MVector(Module1.DialogGetWidth(m_guiDialog), Module1.DialogGetHeight(m_guiDialog), 0f);
            }
            set
            {
                Vector* vector = value.m_vector;
                float y = *(float*)((int)vector + 4);
                float x = *(float*)vector;
                Module1.DialogSetSize(m_guiDialog, (int)x, (int)y);
            }
        }

        public unsafe bool EnableMinimize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.DialogGetEnableMinimize(m_guiDialog);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.DialogSetEnableMinimize(m_guiDialog, value);
            }
        }

        public unsafe bool EnableCaption
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.DialogGetEnableCaption(m_guiDialog);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.DialogSetEnableCaption(m_guiDialog, value);
            }
        }
        public bool EnableMouseInput
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {

            }
        }
		#endregion
		#region Functions
        public unsafe void Render(float elapsedTime)
        {
            // Passes elapsedTime unchanged to the native render call.
            Module1.DialogRender(m_guiDialog, elapsedTime);
        }

        public virtual void OnRender()
        {
        }
        /// <summary>
        /// Looks up ControlID in the native dialog and returns a managed wrapper for it, or null
        /// when the native lookup finds nothing.
        /// </summary>
        public unsafe MGUIControl GetControl(int ControlID)
        {
            CREControl* nativeControl = CRuntimeEngine.FindControl(m_guiDialog, ControlID);
            MGUIControl control = null;
            // The int at byte offset 4 of the native control is its key in
            // ScriptingEngine.s_controls, so a registered control returns the same existing
            // wrapper object each time.
            if (nativeControl != null && ScriptingEngine.s_controls.Contains(*(int*)((int)nativeControl + 4)))
            {
                control = (MGUIControl)ScriptingEngine.s_controls[*(int*)((int)nativeControl + 4)];
            }
            else if (nativeControl != null)
            {
                // An unregistered control gets a new wrapper chosen by its native type code, e.g.
                // 0 makes an MGUIButton and 10 an MGUIListBox; codes 8, 9 and any unlisted code
                // leave the result null.
                switch (Module1.ControlGetType(nativeControl))
                {
                    case 0:
                        {
                            control = new MGUIButton((CREButton*)nativeControl);
                            break;
                        }
                    case 1:
                        {
                            control = new MGUIStatic((CREStatic*)nativeControl);
                            break;
                        }
                    case 2:
                        {
                            control = new MGUICheckBox((CRECheckBox*)nativeControl);
                            break;
                        }
                    case 3:
                        {
                            control = new MGUIRadioButton((CRERadioButton*)nativeControl);
                            break;
                        }
                    case 4:
                        {
                            control = new MGUIComboBox((CREComboBox*)nativeControl);
                            break;
                        }
                    case 5:
                        {
                            control = new MGUISlider((CRESlider*)nativeControl);
                            break;
                        }
                    case 6:
                        {
                            control = new MGUIEditBox((CREEditBox*)nativeControl);
                            break;
                        }
                    case 7:
                        {
                            control = new MGUIIMEEditBox((CREIMEEditBox*)nativeControl);
                            break;
                        }
                    case 8:
                    case 9:
                        {
                            break;
                        }
                    case 10:
                        {
                            control = new MGUIListBox((CREListBox*)nativeControl);
                            break;
                        }
                    case 11:
                        {
                            control = new MGUIScrollBar((CREScrollBar*)nativeControl);
                            break;
                        }
                    default:
                        {
                            break;
                        }

                }
            }
            return control;
        }
        /// <summary>
        /// Receives native dialog events as an event code, a control id and the native control that
        /// fired.
        /// </summary>
        internal unsafe void OnEvent(uint nEvent, int nControlID, CREControl* pControl)
        {
            MGUIControl control = null;
            // Subscriber mode: resolves a wrapper for the control whether or not it is registered,
            // the same way GetControl does, and passes it to DialogEvent.
            if (hasDialogEventHandler)
            {
                if (ScriptingEngine.s_controls.Contains(*(int*)((int)pControl + 4)))
                    control = (MGUIControl)ScriptingEngine.s_controls[*(int*)((int)pControl + 4)];
                else switch (Module1.ControlGetType(pControl))
                {
                    case 0:
                        {
                            control = new MGUIButton((CREButton*)pControl);
                            break;
                        }
                    case 1:
                        {
                            control = new MGUIStatic((CREStatic*)pControl);
                            break;
                        }
                    case 2:
                        {
                            control = new MGUICheckBox((CRECheckBox*)pControl);
                            break;
                        }
                    case 3:
                        {
                            control = new MGUIRadioButton((CRERadioButton*)pControl);
                            break;
                        }
                    case 4:
                        {
                            control = new MGUIComboBox((CREComboBox*)pControl);
                            break;
                        }
                    case 5:
                        {
                            control = new MGUISlider((CRESlider*)pControl);
                            break;
                        }
                    case 6:
                        {
                            control = new MGUIEditBox((CREEditBox*)pControl);
                            break;
                        }
                    case 7:
                        {
                            control = new MGUIIMEEditBox((CREIMEEditBox*)pControl);
                            break;
                        }
                    case 8:
                    case 9:
                        {
                            break;
                        }
                    case 10:
                        {
                            control = new MGUIListBox((CREListBox*)pControl);
                            break;
                        }
                    case 11:
                        {
                            control = new MGUIScrollBar((CREScrollBar*)pControl);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // Controls whose type code maps to no wrapper (8, 9 or an unlisted code) raise
                // nothing.
                if (control != null)
                {
                    this.raise_DialogEvent(nEvent, nControlID, control);
                }
            }
            else
            {
                // Handler mode: only controls registered in s_controls under a key other than -1
                // are dispatched; any other control is ignored.
                int controlIndex = *(int*)((int)pControl + 4);
                if (controlIndex != -1 && ScriptingEngine.s_controls.Contains(controlIndex))
                {
                    control = (MGUIControl)ScriptingEngine.s_controls[*(int*)((int)pControl + 4)];
                    // Each type code reacts only to specific event codes, e.g. a type 0 control
                    // with nEvent 257 gets Click and any other code does nothing; the cast throws
                    // InvalidCastException if the registered wrapper is not the class that the
                    // type code selects.
                    switch (Module1.ControlGetType(pControl))
                    {
                        case 0:
                            {
                                if (nEvent != 257u)
                                {
                                    break;
                                }
                                ((MGUIButton)control).Click(control);
                                break;
                            }
                        case 1:
                        case 8:
                        case 9:
                            {
                                break;
                            }
                        case 2:
                            {
                                if (nEvent != 1025u)
                                {
                                    break;
                                }
                                ((MGUICheckBox)control).CheckedChanged(control);
                                break;
                            }
                        case 3:
                            {
                                if (nEvent != 769u)
                                {
                                    break;
                                }
                                ((MGUIRadioButton)control).CheckedChanged(control);
                                break;
                            }
                        case 4:
                            {
                                if (nEvent != 513u)
                                {
                                    break;
                                }
                                ((MGUIComboBox)control).SelectionChanged(control);
                                break;
                            }
                        case 5:
                            {
                                if (nEvent != 1281u)
                                {
                                    break;
                                }
                                ((MGUISlider)control).ValueChanged(control);
                                break;
                            }
                        case 6:
                            {
                                // Edit boxes: 1537 calls EnteredString, 1538 calls TextChanged and
                                // any other code is ignored; case 7 does the same for the IME edit
                                // box.
                                if (nEvent != 1537u)
                                {
                                    if (nEvent != 1538u)
                                    {
                                        break;
                                    }
                                    ((MGUIEditBox)control).TextChanged(control);
                                    break;
                                }
                                else
                                {
                                    ((MGUIEditBox)control).EnteredString(control);
                                    break;
                                }
                            }
                        case 7:
                            {
                                if (nEvent != 1537u)
                                {
                                    if (nEvent != 1538u)
                                    {
                                        break;
                                    }
                                    ((MGUIIMEEditBox)control).TextChanged(control);
                                    break;
                                }
                                else
                                {
                                    ((MGUIIMEEditBox)control).EnteredString(control);
                                    break;
                                }
                            }
                        case 10:
                            {
                                // List boxes: 1793 calls ItemDBClicked and 1794 calls
                                // SelectionChanged.
                                if (nEvent == 1793u)
                                {
                                    ((MGUIListBox)control).ItemDBClicked(control);
                                }
                                else
                                {
                                    if (nEvent != 1794u)
                                    {
                                        break;
                                    }
                                    ((MGUIListBox)control).SelectionChanged(control);
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }

                    }
                }
            }
        }
		#endregion
		#region Disposal
        /// <summary>
        /// The disposed flag lets the body run once: it unregisters the dialog from both
        /// collections, destroys and frees the native dialog when needToDelete is set, and then
        /// disposes the window wrapper.
        /// </summary>
        private unsafe void ReleaseNativeDialog()
        {
            if (!disposed)
            {
                MGUIDialogs.Remove(this);
                ScriptingEngine.s_dialogs.Remove(this.myIndex);
                if (needToDelete)
                {
                    CREDialog* dialog = m_guiDialog;
                    if (dialog != null)
                    {
                        // The native destructor runs before the memory allocated in the
                        // constructor is freed, and the pointer is then nulled.
                        Module1.DialogDestructor(dialog);
                        Module1.delete(dialog);
                        m_guiDialog = null;
                    }
                }
                IDisposable window = m_Window;
                if (window != null)
                {
                    // The window wrapper was built with needToDelete false, so disposing it does
                    // not free the native window pointer.
                    window.Dispose();
                }
                disposed = true;
                return;
            }
        }

        /// <summary>
        /// Both the explicit path and the finalizer path release the native dialog; on the
        /// finalizer path the finally makes sure base.Dispose(false) runs even if the release
        /// throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeDialog();
                base.Dispose(true);
                return;
            }
            try
            {
                this.ReleaseNativeDialog();
            }
            finally
            {
                base.Dispose(false);
            }
        }
		#endregion
    }
}
