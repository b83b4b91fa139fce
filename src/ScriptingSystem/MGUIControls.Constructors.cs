namespace ScriptingSystem
{
    // The other halves of the partial control classes of MGUIControls.cs: the ctors (from a native
    // control, and the ones a script uses to make a control it puts on a dialog), the static's text
    // format and the item lists' Add.

    public partial class MGUIStatic
    {
        // DT_* flags of the native text format
        internal unsafe void UpdateFormat()
        {
            // Alignments are assumed to be bit values that don't overlap the flags added below.
            // For example, word break plus single line adds 0x30. This must be called after any of
            // these fields changes, or the native control keeps its old format.
            uint format = (uint)m_hAlignment | (uint)m_vAlignment;
            if (m_wordBreak) format |= 0x10;
            if (m_singleLine) format |= 0x20;
            if (m_noClip) format |= 0x100;
            CRuntimeEngine.SetTextFormat((CREStatic*)m_guiControl, format);
        }
    }

    public partial class MGUITextBox
    {
        internal unsafe MGUITextBox(CREStatic* guiControl) : base(guiControl) { }
    }

    public partial class MGUIButton
    {
        /// <summary>
        /// Each control passes itself to its base as the native type that base expects: button as
        /// static, check box as button, radio button as check box.
        /// </summary>
        internal unsafe MGUIButton(CREButton* guiControl) : base((CREStatic*)guiControl) { }
        public unsafe MGUIButton(int id, string text, int x, int y, int width, int height)
            : this((CREButton*)CRuntimeEngine.CreateControl(0, id, x, y, width, height))
        {
            // The text is set after the chained constructor has created and registered the
            // control, because it needs the native pointer.
            CRuntimeEngine.SetText((CREStatic*)m_guiControl, text);
        }
    }

    public partial class MGUICheckBox
    {
        internal unsafe MGUICheckBox(CRECheckBox* guiControl) : base((CREButton*)guiControl) { }
        public unsafe MGUICheckBox(int id, string text, int x, int y, int width, int height)
            : this((CRECheckBox*)CRuntimeEngine.CreateControl(2, id, x, y, width, height))
        {
            CRuntimeEngine.SetText((CREStatic*)m_guiControl, text);
        }
    }

    public partial class MGUIRadioButton
    {
        internal unsafe MGUIRadioButton(CRERadioButton* guiControl) : base((CRECheckBox*)guiControl) { }
        public unsafe MGUIRadioButton(int id, string text, int x, int y, int width, int height)
            : this((CRERadioButton*)CRuntimeEngine.CreateControl(3, id, x, y, width, height))
        {
            CRuntimeEngine.SetText((CREStatic*)m_guiControl, text);
        }
    }

    public partial class MGUIComboBox
    {
        internal unsafe MGUIComboBox(CREComboBox* guiControl) : base((CREButton*)guiControl)
        {
            // The item list is built after the base constructor has registered the control, and it
            // wraps the same native pointer.
            items = new MGUIComboBoxItemsList(guiControl);
        }
        public unsafe MGUIComboBox(int id, int x, int y, int width, int height)
            : this((CREComboBox*)CRuntimeEngine.CreateControl(4, id, x, y, width, height)) { }
    }

    public partial class MGUIListBox
    {
        internal unsafe MGUIListBox(CREListBox* guiControl) : base((CREControl*)guiControl)
        {
            items = new MGUIListBoxItemsList(guiControl);
        }
        public unsafe MGUIListBox(int id, int x, int y, int width, int height)
            : this((CREListBox*)CRuntimeEngine.CreateControl(10, id, x, y, width, height)) { }
    }

    public partial class MGUIComboBoxItemsList
    {
        /// <summary>
        /// Returns whatever AddItem returns. The data value defaults to 0.
        /// </summary>
        public unsafe int Add(string text, int data = 0)
        {
            return CRuntimeEngine.AddItem(m_guiComboBox, text, data);
        }
    }

    public partial class MGUIListBoxItemsList
    {
        public unsafe int Add(string text, int data = 0)
        {
            return CRuntimeEngine.AddItem(m_guiListBox, text, data);
        }
    }
}
