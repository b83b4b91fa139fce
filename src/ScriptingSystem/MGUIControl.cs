/*
 * Managed wrappers over native GUI controls and tab pages. Each MGUIControl adds itself to
 * ScriptingEngine.s_controls under the next s_controlIndex and writes that index into the native
 * control's UserInt, so native-side controls can be mapped back to their managed wrappers. The
 * tab-page enumerators use this mapping. Public constructors create the native control through
 * CRuntimeEngine.CreateControl and then chain to the internal constructor that wraps it. The page
 * and page-list enumerators build an ArrayList snapshot each time they are called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ScriptingSystem
{
    #region ControlsClasses

    /// <summary>
    /// Base class for all managed controls which will be attached to the GUI.
    /// </summary>
    public class MGUIControl
    {
        /// <summary>
        /// Points at the base native control, which subclasses cast to their own native type.
        /// </summary>
        internal unsafe CREControl* m_guiControl = null;
        /// <summary>
        /// Key of this wrapper in ScriptingEngine.s_controls, kept so Destructor can remove the
        /// entry.
        /// </summary>
        internal int myIndex;

        internal unsafe MGUIControl(CREControl* guiControl)
        {
            // The order is add, stamp, remember, then advance. For example, with s_controlIndex at
            // 3, the wrapper is keyed 3, UserInt becomes 3, myIndex is 3, and the next control
            // gets 4.
            ScriptingEngine.s_controls.Add(ScriptingEngine.s_controlIndex, this);
            guiControl->UserInt = ScriptingEngine.s_controlIndex;
            myIndex = ScriptingEngine.s_controlIndex;
            ScriptingEngine.s_controlIndex++;
            // Set in the base constructor, so subclass constructors can already use it.
            m_guiControl = guiControl;
        }

        public unsafe bool HasFocus { get { return m_guiControl->HasFocus != 0; } }

        public unsafe int UserData { get { return m_guiControl->GetUserData(); } set { m_guiControl->SetUserData(value); } }
        public unsafe int UserData2 { get { return m_guiControl->GetUserData2(); } set { m_guiControl->SetUserData2(value); } }

        public unsafe MVector LocationVector { get { return new MVector(m_guiControl->X, m_guiControl->Y, 0.0f); } }

        public unsafe int ControlID { get { return m_guiControl->GetControlID(); } set { m_guiControl->SetControlID(value); } }
        public unsafe bool MouseOver { get { return m_guiControl->MouseOver != 0; } }
        public unsafe bool Selected { get { return m_guiControl->GetSelected(); } set { m_guiControl->SetSelected(value); } }
        public unsafe MVector SizeVector { get { return new MVector(m_guiControl->Width, m_guiControl->Height, 0.0f); } }

        private void Destructor()
        {
            // Only the registry entry is removed. The native control is not freed here.
            ScriptingEngine.s_controls.Remove(myIndex);
        }

        protected virtual void Dispose(bool a)
        {
            // Unregisters only when the argument is false.
            if (!a)
            {
                Destructor();
            }
        }
    }

    #endregion

    #region TabPage

    public class MGUITabPageControlsList
    {
        internal unsafe REPage* m_guiTabPage = null;

        internal unsafe MGUITabPageControlsList(REPage* tabPage)
        {
            m_guiTabPage = tabPage;
        }

        public bool IsReadOnly { get { return false; } }

        public bool IsFixedSize { get { return false; } }

        public bool IsSynchronized { get { return true; } }

        /// <summary>
        /// The count comes from the native page each time, so it reflects controls added later.
        /// </summary>
        public unsafe int Count { get { return m_guiTabPage->PageSize; } }

        public void CopyTo(Array array, int index)
        {

        }

        public object SyncRoot { get { return null; } }

        public unsafe IEnumerator GetEnumerator()
        {
            ArrayList controls = new ArrayList();
            // Each native control is mapped back to its managed wrapper through UserInt, and the
            // snapshot does not change if the page changes later.
            for (int i = 0; i < m_guiTabPage->PageSize; i++)
                controls.Add(ScriptingEngine.s_controls[m_guiTabPage->GetControl(i)->UserInt]);
            return controls.GetEnumerator();
        }
    }

    public class MGUITabPage
    {
        /// <summary>
        /// Kept only in managed code and never passed to native code. Every wrapper starts at 0.
        /// </summary>
        internal int width;
        internal unsafe REPage* m_tabPage;
        internal MGUITabPageControlsList controls;
        internal bool needToDelete = false;

        public unsafe MGUITabPage()
        {
            width = 0;
            // Raw native memory is allocated, and the native page constructor runs on it only when
            // the allocation succeeded.
            REPage* page = (REPage*)NativeHeap.New(532);
            if (page != null)
            {
                page->Constructor();
            }
            m_tabPage = page;
            // The controls list shares this same page pointer.
            controls = new MGUITabPageControlsList(page);
            needToDelete = true;
        }

        /// <summary>
        /// Borrowed page, so Destructor leaves it alone. GetTabPage and the page enumerator use
        /// this constructor.
        /// </summary>
        internal unsafe MGUITabPage(REPage* tabPage)
        {
            m_tabPage = tabPage;
            width = 0;
            controls = new MGUITabPageControlsList(tabPage);
            needToDelete = false;
        }

        public MGUITabPageControlsList Controls { get { return controls; } }

        /// <summary>
        /// Makes a new MGUITab around the page's native tab on every access.
        /// </summary>
        public unsafe MGUITab Tab { get { return new MGUITab(m_tabPage->Tab); } }

        /// <summary>
        /// Width is not shared between wrappers, so two wrappers of the same native page can report
        /// different values.
        /// </summary>
        public int Width { get { return width; } set { width = value; } }

        private unsafe void Destructor()
        {
            if (needToDelete)
            {
                REPage* ptr = m_tabPage;
                if (ptr != null)
                {
                    // The native destructor runs before the memory is freed, reversing the steps
                    // in the public constructor.
                    ptr->Deconstructor();
                    NativeHeap.Delete(ptr);
                }
            }
        }

        protected virtual void Dispose(bool a)
        {
            if (!a)
            {
                Destructor();
            }
        }
    }

    public class MGUITabPagesList
    {
        internal unsafe CRETabPages* m_guiTabPages = null;

        internal unsafe MGUITabPagesList(CRETabPages* tabPages)
        {
            m_guiTabPages = tabPages;
        }

        public bool IsReadOnly { get { return false; } }

        public bool IsFixedSize { get { return false; } }

        public bool IsSynchronized { get { return true; } }

        public unsafe int Count { get { return m_guiTabPages->TabCount; } }

        public void CopyTo(Array array, int index)
        {

        }

        public object SyncRoot { get { return null; } }

        public unsafe IEnumerator GetEnumerator()
        {
            ArrayList pages = new ArrayList();
            for (int i = 0; i < m_guiTabPages->TabCount; i++)
                pages.Add(new MGUITabPage(m_guiTabPages->GetCurrentTabPage(i)));
            return pages.GetEnumerator();
        }
    }

    public class MGUITabPages : MGUIControl
    {
        internal MGUITabPagesList m_pagesList;
        internal unsafe MGUITabPages(CRETabPages* guiControl) : base((CREControl*)guiControl)
        {
            // Runs after the base constructor has registered the control and set m_guiControl.
            m_pagesList = new MGUITabPagesList((CRETabPages*)m_guiControl);
        }
        public unsafe MGUITabPages(int id, int x, int y, int width, int height)
            : this((CRETabPages*)CRuntimeEngine.CreateControl(8, id, x, y, width, height)) { }

        public unsafe MGUITabPage GetTabPage(int index)
        {
            // Returns a new, borrowing wrapper on each call.
            return new MGUITabPage(((CRETabPages*)m_guiControl)->GetCurrentTabPage(index));
        }

        public unsafe int CurrentTabPage { get { return ((CRETabPages*)m_guiControl)->CurrentTab; } }

        public MGUITabPagesList TabPages { get { return m_pagesList; } }

        public unsafe bool IsSelected(MGUITab tab)
        {
            return ((CRETabPages*)m_guiControl)->IsSelected(tab.m_tab);
        }

        /// <summary>
        /// Only the native control pointer is passed on. Enumerating the page later finds the
        /// managed wrapper again through its UserInt.
        /// </summary>
        public unsafe void AddControlToTabPage(int i, MGUIControl control)
        {
            ((CRETabPages*)m_guiControl)->AddControlToTabPage(i, control.m_guiControl);
        }
    }

    #endregion

    #region EditBox

    //===================================
    // Edit Box
    // Desc: Allows control of editbox > ProtoGUIeditbox
    //===================================
    /// <summary>
    /// A control that can contain a string for a few purposes
    /// </summary>
    public class MGUIEditBox : MGUIControl
    {
        internal unsafe MGUIEditBox(CREEditBox* guiControl) : base((CREControl*)guiControl) { }
        /// <summary>
        /// Same create-then-wrap chain as MGUITabPages, with its own control type argument.
        /// </summary>
        public unsafe MGUIEditBox(int id, int x, int y, int width, int height) : this((CREEditBox*)CRuntimeEngine.CreateControl(6, id, x, y, width, height)) { }

        /// <summary>
        /// Each property casts the base pointer to the edit-box type. This is valid only because
        /// both constructors take a CREEditBox pointer.
        /// </summary>
        public unsafe int Spacing { get { return ((CREEditBox*)m_guiControl)->GetSpacing(); } set { ((CREEditBox*)m_guiControl)->SetSpacing(value); } }
        public unsafe uint TextFont { get { return ((CREEditBox*)m_guiControl)->GetTextFont(); } set { ((CREEditBox*)m_guiControl)->SetTextFont(value); } }
        public unsafe uint TextColor { get { return ((CREEditBox*)m_guiControl)->GetTextColor(); } set { ((CREEditBox*)m_guiControl)->SetTextColor(value); } }
        public unsafe uint SelectedTextColor { get { return ((CREEditBox*)m_guiControl)->GetSelectedTextColor(); } set { ((CREEditBox*)m_guiControl)->SetSelectedTextColor(value); } }
        public unsafe uint SelectedBackColor { get { return ((CREEditBox*)m_guiControl)->GetSelectedBackColor(); } set { ((CREEditBox*)m_guiControl)->SetSelectedBackColor(value); } }
        public unsafe uint CaretColor { get { return ((CREEditBox*)m_guiControl)->GetCaretColor(); } set { ((CREEditBox*)m_guiControl)->SetCaretColor(value); } }

        public unsafe int BorderWidth { get { return ((CREEditBox*)m_guiControl)->GetBorderWidth(); } set { ((CREEditBox*)m_guiControl)->SetBorderWidth(value); } }

        #region EditBoxEvents
        public event SSystem_ControlEvent OnTextChanged;
        internal void TextChanged(MGUIControl sender)
        {
            // With no subscribers nothing is raised, and the sender is passed through unchanged.
            if (OnTextChanged != null) OnTextChanged(sender);
        }

        public event SSystem_ControlEvent OnEnteredString;
        internal void EnteredString(MGUIControl sender)
        {
            // Same null check as TextChanged.
            if (OnEnteredString != null) OnEnteredString(sender);
        }
        #endregion
    }
    #endregion
}
