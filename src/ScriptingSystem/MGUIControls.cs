/*
 * Wraps a dialog's native GUI controls in managed classes that scripts can use. Each wrapper holds
 * a pointer to its native control and passes property reads and writes on in one of two ways:
 * through CRuntimeEngine or native member calls, or by reading and writing memory at fixed byte
 * offsets from that pointer. MGUIControlsList keeps a managed List of wrappers beside the native
 * dialog's control list. Its mutating methods update both, while Count, Contains and IndexOf ask
 * the native dialog, and enumeration and CopyTo walk the managed list. Controls with events expose
 * internal methods that raise each event only when it has subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ScriptingSystem
{
    /// <summary>
    /// Steps through the wrappers in a MGUIControlsList's managed list, not the native dialog's
    /// controls. It indexes that list directly on each step, so changes made during enumeration are
    /// seen rather than causing an exception.
    /// </summary>
    internal class MGUIControlListEnum : IEnumerator
    {
        /// <summary>
        /// The list is shared with its MGUIControlsList, not copied, so the enumerator always reads
        /// the current contents.
        /// </summary>
        internal MGUIControlsList guiControlList;
        /// <summary>
        /// Position in m_Controls: -1 before the first MoveNext, and equal to the list's count once
        /// enumeration has run off the end.
        /// </summary>
        internal int index;
        public virtual object Current
        {
            // Before the first MoveNext, or after MoveNext has returned false, the index is out of
            // range and List's indexer throws ArgumentOutOfRangeException.
            get { return guiControlList.m_Controls[index]; }
        }

        public MGUIControlListEnum(MGUIControlsList controlList)
        {
            guiControlList = controlList;
            // Reset sets index to -1, so the first MoveNext lands on element 0.
            Reset();
        }
        public virtual bool MoveNext()
        {
            // With two controls, index goes -1 to 0 (true), then 1 (true), then 2 (false).
            index++;
            return index < guiControlList.m_Controls.Count;
        }
        public virtual void Reset()
        {
            index = -1;
        }
    }

    public class MGUIControlsList : IList
    {
        /// <summary>
        /// Holds the managed wrappers in the same order as the native dialog's controls. Add,
        /// Insert, RemoveAt, Remove and Clear each change both lists, so the positions stay in
        /// step.
        /// </summary>
        internal readonly List<MGUIControl> m_Controls = new List<MGUIControl>();
        /// <summary>
        /// The native dialog that every call in this class targets. It is set once, by the
        /// constructor.
        /// </summary>
        internal unsafe CREDialog* m_guiDialog;

        internal unsafe MGUIControlsList(CREDialog* dialog)
        {
            m_guiDialog = dialog;
        }

        public virtual bool IsReadOnly { get { return false; } }
        public virtual object this[int index]
        {
            get { return m_Controls[index]; }
            // Replacement runs as RemoveAt and then Insert at the same index, so the native
            // control is removed and the new one takes its position. The value must be an
            // MGUIControl, or Insert's cast throws after the removal has already happened.
            set { RemoveAt(index); Insert(index, value); }
        }
        public virtual unsafe void RemoveAt(int index)
        {
            // The native removal runs first, then the managed entry at the same index is dropped.
            CRuntimeEngine.RemoveControlAt(m_guiDialog, index);
            m_Controls.RemoveAt(index);
        }
        public virtual unsafe void Insert(int index, object value)
        {
            // Any value that is not an MGUIControl throws InvalidCastException here, before either
            // list changes.
            MGUIControl mguiControl = (MGUIControl)value;
            m_Controls.Insert(index, mguiControl);
            CRuntimeEngine.InsertControl(m_guiDialog, index, mguiControl.m_guiControl);
        }
        public virtual unsafe void Remove(object value)
        {
            MGUIControl mguiControl = (MGUIControl)value;
            m_Controls.Remove(mguiControl);
            // The native side removes by the control's ID, which is looked up from its native
            // pointer, not by position.
            CRuntimeEngine.RemoveControl(m_guiDialog, CRuntimeEngine.GetControlID(mguiControl.m_guiControl));
        }
        public virtual unsafe bool Contains(object value)
        {
            MGUIControl mguiControl = (MGUIControl)value;
            // Membership is decided by the native dialog from the native control pointer, not by
            // comparing wrappers in m_Controls. IndexOf below works the same way.
            return CRuntimeEngine.ContainsControl(m_guiDialog, mguiControl.m_guiControl);
        }
        public virtual unsafe void Clear()
        {
            CRuntimeEngine.RemoveAllControls(m_guiDialog);
            m_Controls.Clear();
        }
        public virtual unsafe int IndexOf(object value)
        {
            MGUIControl mguiControl = (MGUIControl)value;
            return CRuntimeEngine.IndexOfControl(m_guiDialog, mguiControl.m_guiControl);
        }
        public virtual unsafe int Add(object value)
        {
            MGUIControl mguiControl = (MGUIControl)value;
            m_Controls.Add(mguiControl);
            // The value returned is the result of the native AddControl, not the position in the
            // managed list.
            return CRuntimeEngine.AddControl(m_guiDialog, mguiControl.m_guiControl);
        }
        public virtual bool IsFixedSize { get { return false; } }
        public virtual bool IsSynchronized { get { return true; } }
        /// <summary>
        /// Count comes from the native dialog, whereas enumeration and CopyTo use m_Controls.
        /// </summary>
        public virtual unsafe int Count { get { return CRuntimeEngine.GetControlCount(m_guiDialog); } }

        public virtual void CopyTo(Array array, int index)
        {
            // Copies m_Controls into the array starting at index. For example, three controls with
            // index 2 fill slots 2, 3 and 4. SetValue throws if the array is too short.
            int count = m_Controls.Count;
            for (int i = 0; i < count; i++)
                array.SetValue(m_Controls[i], index + i);
        }
        public virtual object SyncRoot { get { return null; } }
        public virtual IEnumerator GetEnumerator()
        {
            // Each call returns a fresh enumerator positioned before the first element.
            return new MGUIControlListEnum(this);
        }
    }

    public class MGUIPictureLabel : MGUIControl
    {
        internal unsafe MGUIPictureLabel(CPictureLabel* guiControl) : base((CREControl*)guiControl) { }

        public unsafe MTexture MyTexture
        {
            // Reads the pointer stored 124 bytes into the native control and wraps it in a new
            // MTexture on every get, so two reads give two different wrapper objects.
            get { return new MTexture((Texture*)*(int*)((int)m_guiControl + 124)); }
            set
            {
                // A null value is ignored and leaves the current texture in place.
                if (value != null)
                    ((CPictureLabel*)m_guiControl)->SetTexture(value.m_texture);
            }
        }
        public unsafe MBlendMode SourceBlend
        {
            // The blend modes are stored as ints at fixed offsets and cast to and from MBlendMode
            // with no range check.
            get { return (MBlendMode)(*(int*)((int)m_guiControl + 144)); }
            set { *(int*)((int)m_guiControl + 144) = (int)value; }
        }
        public unsafe MBlendMode DestBlend
        {
            get { return (MBlendMode)(*(int*)((int)m_guiControl + 148)); }
            set { *(int*)((int)m_guiControl + 148) = (int)value; }
        }
        public unsafe float Opacity
        {
            get { return *(float*)((int)m_guiControl + 156); }
            set
            {
                // Clamps the value into 0..1. For example, 1.7 is stored as 1.0, -0.2 as 0.0, and
                // 0.5 unchanged. NaN fails both comparisons and is stored as it is.
                if (value > 1.0f) value = 1.0f;
                else if (value < 0.0f) value = 0.0f;
                *(float*)((int)m_guiControl + 156) = value;
            }
        }
    }

    public partial class MGUIStatic : MGUIControl
    {
        /// <summary>
        /// These format settings are kept on the managed side. The defaults are centered
        /// horizontally and vertically, with all three flags off.
        /// </summary>
        internal HorizontalAlignment m_hAlignment = HorizontalAlignment.TF_CENTER;
        internal VerticalAlignment m_vAlignment = VerticalAlignment.TF_VCENTER;
        internal bool m_noClip = false;
        internal bool m_singleLine = false;
        internal bool m_wordBreak = false;
        internal unsafe MGUIStatic(CREStatic* guiControl) : base((CREControl*)guiControl) { }

        /// <summary>
        /// The properties are write-only. Each setter stores one setting and then calls
        /// UpdateFormat, so setting several properties calls it once per property.
        /// </summary>
        public bool WordBreak { set { m_wordBreak = value; UpdateFormat(); } }
        public bool SingleLine { set { m_singleLine = value; UpdateFormat(); } }
        public bool NoClip { set { m_noClip = value; UpdateFormat(); } }
        public HorizontalAlignment HAlignment { set { m_hAlignment = value; UpdateFormat(); } }
        public VerticalAlignment VAlignment { set { m_vAlignment = value; UpdateFormat(); } }
    }

    public partial class MGUITextBox : MGUIStatic
    {
        public unsafe bool DrawBackground
        {
            // Reads the flag as a byte, where any nonzero value means true. The setter writes a
            // bool to the same byte.
            get { return *(byte*)((int)m_guiControl + 2269) != 0; }
            set { *(bool*)((int)m_guiControl + 2269) = value; }
        }
        public unsafe MTexture BackgroundTexture
        {
            // Wraps the pointer at offset 2264 in a new MTexture on each read. There is no setter.
            get { return new MTexture((Texture*)*(int*)((int)m_guiControl + 2264)); }
        }
    }

    public partial class MGUIButton : MGUIStatic
    {
        public event SSystem_ControlEvent OnClick;
        /// <summary>
        /// Raises OnClick only when handlers are attached; otherwise the call does nothing.
        /// </summary>
        internal void Click(MGUIControl sender) { if (OnClick != null) OnClick(sender); }
        public unsafe void DoClick()
        {
            // Sends an engine event with three inputs: the int found 56 bytes into the native
            // control, the fixed value 0x101, and the control itself. It does not call Click or
            // OnClick directly.
            CRuntimeEngine.SendEvent(*(int*)((int)m_guiControl + 56), 0x101, true, m_guiControl);
        }
    }

    public partial class MGUICheckBox : MGUIButton
    {
        public event SSystem_ControlEvent OnCheckedChanged;
        /// <summary>
        /// Raises OnCheckedChanged only when handlers are attached.
        /// </summary>
        internal void CheckedChanged(MGUIControl sender) { if (OnCheckedChanged != null) OnCheckedChanged(sender); }
        /// <summary>
        /// Virtual so that MGUIRadioButton can change how a new state is passed to the native
        /// control.
        /// </summary>
        public virtual unsafe bool Checked
        {
            get { return ((CRECheckBox*)m_guiControl)->GetChecked(); }
            set { ((CRECheckBox*)m_guiControl)->SetChecked(value); }
        }
    }

    public partial class MGUIRadioButton : MGUICheckBox
    {
        public override unsafe bool Checked
        {
            get { return ((CRECheckBox*)m_guiControl)->GetChecked(); }
            // The getter reads through the check-box native type. The setter uses the radio
            // button's two-argument SetChecked, always passing true.
            set { ((CRERadioButton*)m_guiControl)->SetChecked(value, true); }
        }
        public unsafe uint ButtonGroup
        {
            get { return ((CRERadioButton*)m_guiControl)->GetButtonGroup(); }
            set { ((CRERadioButton*)m_guiControl)->SetButtonGroup(value); }
        }
    }

    public class MGUIScrollBar : MGUIControl
    {
        internal unsafe MGUIScrollBar(CREScrollBar* guiControl) : base((CREControl*)guiControl) { }

        public unsafe int PageSize
        {
            get { return ((CREScrollBar*)m_guiControl)->GetPageSize(); }
            set { ((CREScrollBar*)m_guiControl)->SetPageSize(value); }
        }
        public unsafe int TrackPos
        {
            get { return ((CREScrollBar*)m_guiControl)->GetTrackPos(); }
            set { ((CREScrollBar*)m_guiControl)->SetTrackPos(value); }
        }
        public unsafe int TrackStart
        {
            get { return ((CREScrollBar*)m_guiControl)->GetTrackStart(); }
            // The native control takes the track range as a pair, so each end's setter re-reads
            // the other end and sends both. For example, with a range of 0..100, TrackStart = 20
            // calls SetTrackRange(20, 100).
            set { ((CREScrollBar*)m_guiControl)->SetTrackRange(value, ((CREScrollBar*)m_guiControl)->GetTrackEnd()); }
        }
        public unsafe int TrackEnd
        {
            get { return ((CREScrollBar*)m_guiControl)->GetTrackEnd(); }
            set { ((CREScrollBar*)m_guiControl)->SetTrackRange(((CREScrollBar*)m_guiControl)->GetTrackStart(), value); }
        }
    }

    public class MGUISlider : MGUIControl
    {
        public event SSystem_ControlEvent OnValueChanged;
        /// <summary>
        /// Raises OnValueChanged only when handlers are attached.
        /// </summary>
        internal void ValueChanged(MGUIControl sender) { if (OnValueChanged != null) OnValueChanged(sender); }
        internal unsafe MGUISlider(CRESlider* guiControl) : base((CREControl*)guiControl) { }
        /// <summary>
        /// Creates a new native control through CreateControl, passing the fixed value 5 with the
        /// given id and bounds, then wraps it through the internal constructor.
        /// </summary>
        public unsafe MGUISlider(int id, int x, int y, int width, int height) : this((CRESlider*)CRuntimeEngine.CreateControl(5, id, x, y, width, height)) { }

        public unsafe int Value
        {
            get { return ((CRESlider*)m_guiControl)->GetValue(); }
            set { ((CRESlider*)m_guiControl)->SetValue(value); }
        }
        public unsafe int Min
        {
            get { return ((CRESlider*)m_guiControl)->GetMin(); }
            // Works like the scroll bar's range: on a range of 0..50, Min = 10 sends SetRange(10,
            // 50), and Max does the same for the other end.
            set { ((CRESlider*)m_guiControl)->SetRange(value, ((CRESlider*)m_guiControl)->GetMax()); }
        }
        public unsafe int Max
        {
            get { return ((CRESlider*)m_guiControl)->GetMax(); }
            set { ((CRESlider*)m_guiControl)->SetRange(((CRESlider*)m_guiControl)->GetMin(), value); }
        }
        public unsafe float UnitScale
        {
            get { return *(float*)((int)m_guiControl + 124); }
            // A raw float read and written at offset 124, with no validation.
            set { *(float*)((int)m_guiControl + 124) = value; }
        }
    }

    public class MGUIContainer : MGUIControl
    {
        internal unsafe MGUIContainer(CREContainer* guiControl) : base((CREControl*)guiControl) { }

        public unsafe void AddControl(MGUIControl control)
        {
            // Passes the child to the native container only. No wrapper is added to any managed
            // list, so only the native side records the child.
            CRuntimeEngine.AddControl((CREContainer*)m_guiControl, control.m_guiControl);
        }
    }

    public partial class MGUIComboBoxItemsList
    {
        /// <summary>
        /// The native combo box whose items this list reads. No managed copy of the items is kept.
        /// </summary>
        internal unsafe CREComboBox* m_guiComboBox;
        internal unsafe MGUIComboBoxItemsList(CREComboBox* guiComboBox)
        {
            m_guiComboBox = guiComboBox;
        }

        public bool IsReadOnly { get { return false; } }
        public void AddRange(string[] value)
        {
            // Adds the strings in array order through Add. An empty array adds nothing, and a null
            // array throws on value.Length.
            for (int i = 0; i < value.Length; i++)
                Add(value[i]);
        }
        public bool IsFixedSize { get { return false; } }
        public bool IsSynchronized { get { return true; } }
        public unsafe int Count { get { return (int)CRuntimeEngine.GetNumItems(m_guiComboBox); } }

        public void CopyTo(Array array, int index)
        {
        }
        public object SyncRoot { get { return null; } }
        public unsafe IEnumerator GetEnumerator()
        {
            ArrayList texts = new ArrayList();
            // Copies the text of every item into a new ArrayList and enumerates that, so the
            // result is a snapshot that later item changes don't affect. Each item pointer is read
            // as a null-terminated UTF-16 string, and GetNumItems is queried again on each pass.
            for (uint i = 0; i < CRuntimeEngine.GetNumItems(m_guiComboBox); i++)
                texts.Add(new string((char*)CRuntimeEngine.GetItem(m_guiComboBox, i)));
            return texts.GetEnumerator();
        }
    }

    public partial class MGUIComboBox : MGUIButton
    {
        public event SSystem_ControlEvent OnSelectionChanged;
        internal void SelectionChanged(MGUIControl sender) { if (OnSelectionChanged != null) OnSelectionChanged(sender); }
        internal MGUIComboBoxItemsList items;
        public MGUIComboBoxItemsList Items { get { return items; } }
        public unsafe int DropHeight
        {
            get { return CRuntimeEngine.GetDropHeight((CREComboBox*)m_guiControl); }
            // The value is cast to uint, so a negative height wraps around; for example, -1
            // becomes 4294967295.
            set { CRuntimeEngine.SetDropHeight((CREComboBox*)m_guiControl, (uint)value); }
        }
        public unsafe int ScrollbarWidth
        {
            get { return CRuntimeEngine.GetScrollBarWidth((CREComboBox*)m_guiControl); }
            set { CRuntimeEngine.SetScrollBarWidth((CREComboBox*)m_guiControl, value); }
        }
        public unsafe int SelectedItemData
        {
            get
            {
                // Returns 0 when there are no items or nothing is selected, so 0 also means "no
                // selection". Otherwise it returns the int 512 bytes past the selected item.
                if (CRuntimeEngine.GetNumItems((CREComboBox*)m_guiControl) != 0 && CRuntimeEngine.GetSelectedIndex((CREComboBox*)m_guiControl) > -1)
                    return *(int*)((int)CRuntimeEngine.GetSelectedItem((CREComboBox*)m_guiControl) + 512);
                else return 0;
            }
        }
        public unsafe int SelectedIndex
        {
            get
            {
                // Returns -1 when the box is empty; otherwise it returns the native index as
                // reported.
                if (CRuntimeEngine.GetNumItems((CREComboBox*)m_guiControl) != 0) return CRuntimeEngine.GetSelectedIndex((CREComboBox*)m_guiControl);
                else return -1;
            }
            set
            {
                // The uint cast turns negative values into huge ones, so both negative and
                // too-large indexes are ignored. For example, with 3 items, 2 selects, while 3 and
                // -1 do nothing.
                if ((uint)value < CRuntimeEngine.GetNumItems((CREComboBox*)m_guiControl)) CRuntimeEngine.SetSelectedByIndex((CREComboBox*)m_guiControl, (uint)value);
            }
        }
        public unsafe void SetSelectedByData(int data)
        {
            CRuntimeEngine.SetSelectedByData((CREComboBox*)m_guiControl, data);
        }
        public unsafe void RemoveItem(int Index)
        {
            // The index is cast to uint and passed on with no range check here.
            CRuntimeEngine.RemoveItem((CREComboBox*)m_guiControl, (uint)Index);
        }
        public unsafe void RemoveAllItems()
        {
            CRuntimeEngine.RemoveAllItems((CREComboBox*)m_guiControl);
        }
        public unsafe int NumItems { get { return (int)CRuntimeEngine.GetNumItems((CREComboBox*)m_guiControl); } }
    }

    public partial class MGUIListBoxItemsList
    {
        /// <summary>
        /// The native list box whose items this list reads.
        /// </summary>
        internal unsafe CREListBox* m_guiListBox;
        internal unsafe MGUIListBoxItemsList(CREListBox* guiListBox)
        {
            m_guiListBox = guiListBox;
        }

        public bool IsReadOnly { get { return false; } }
        public void AddRange(string[] value)
        {
            for (int i = 0; i < value.Length; i++)
                Add(value[i]);
        }
        public bool IsFixedSize { get { return false; } }
        public bool IsSynchronized { get { return true; } }
        public unsafe int Count { get { return CRuntimeEngine.GetSize(m_guiListBox); } }

        public void CopyTo(Array array, int index)
        {
        }
        public object SyncRoot { get { return null; } }
        public unsafe IEnumerator GetEnumerator()
        {
            ArrayList texts = new ArrayList();
            // Takes the same snapshot as the combo box items: texts are copied into an ArrayList,
            // and the size is re-read on each pass.
            for (int i = 0; i < CRuntimeEngine.GetSize(m_guiListBox); i++)
                texts.Add(new string((char*)CRuntimeEngine.GetItem(m_guiListBox, i)));
            return texts.GetEnumerator();
        }
    }

    public partial class MGUIListBox : MGUIControl
    {
        public event SSystem_ControlEvent OnSelectionChanged;
        public event SSystem_ControlEvent OnItemDBClicked;

        /// <summary>
        /// Each of these methods raises its event only when handlers are attached.
        /// </summary>
        internal void SelectionChanged(MGUIControl sender) { if (OnSelectionChanged != null) OnSelectionChanged(sender); }
        internal void ItemDBClicked(MGUIControl sender) { if (OnItemDBClicked != null) OnItemDBClicked(sender); }
        internal HorizontalAlignment m_hAlignment;
        internal VerticalAlignment m_vAlignment;

        internal MGUIListBoxItemsList items;
        public MGUIListBoxItemsList Items { get { return items; } }
        public unsafe int SelectedItemData
        {
            get
            {
                // Same rule as the combo box: 0 when the list is empty or nothing is selected,
                // else the int 512 bytes past the selected item. The native calls take -1 as an
                // extra argument.
                if (CRuntimeEngine.GetSize((CREListBox*)m_guiControl) != 0 && CRuntimeEngine.GetSelectedIndex((CREListBox*)m_guiControl, -1) > -1)
                    return *(int*)((int)CRuntimeEngine.GetSelectedItem((CREListBox*)m_guiControl, -1) + 512);
                else return 0;
            }
        }
        public unsafe int SelectedIndex
        {
            get
            {
                // Returns -1 when the list is empty; otherwise it returns the native index as
                // reported.
                if (CRuntimeEngine.GetSize((CREListBox*)m_guiControl) != 0) return CRuntimeEngine.GetSelectedIndex((CREListBox*)m_guiControl, -1);
                else return -1;
            }
            set
            {
                // Indexes at or past the list size are ignored; smaller values go to SelectItem.
                // For example, with 3 items, 3 is ignored.
                if (value < CRuntimeEngine.GetSize((CREListBox*)m_guiControl)) CRuntimeEngine.SelectItem((CREListBox*)m_guiControl, value);
            }
        }
        public unsafe int Style
        {
            get { return (int)CRuntimeEngine.GetStyle((CREListBox*)m_guiControl); }
            // Style passes through uint in both directions.
            set { CRuntimeEngine.SetStyle((CREListBox*)m_guiControl, (uint)value); }
        }
        public unsafe int ListSize { get { return CRuntimeEngine.GetSize((CREListBox*)m_guiControl); } }
        public unsafe int ScrollbarWidth
        {
            get { return CRuntimeEngine.GetScrollBarWidth((CREListBox*)m_guiControl); }
            set { CRuntimeEngine.SetScrollBarWidth((CREListBox*)m_guiControl, value); }
        }
        public unsafe int Border
        {
            get { return CRuntimeEngine.GetBorder((CREListBox*)m_guiControl); }
            // The native side sets border and margin together, so each setter re-reads the other
            // value. For example, with margin 4, Border = 2 calls SetBorder(2, 4).
            set { CRuntimeEngine.SetBorder((CREListBox*)m_guiControl, value, CRuntimeEngine.GetMargin((CREListBox*)m_guiControl)); }
        }
        public unsafe int Margin
        {
            get { return CRuntimeEngine.GetMargin((CREListBox*)m_guiControl); }
            set { CRuntimeEngine.SetBorder((CREListBox*)m_guiControl, CRuntimeEngine.GetBorder((CREListBox*)m_guiControl), value); }
        }
        public unsafe uint NormalFont
        {
            get { return CRuntimeEngine.GetNormalFont((CREListBox*)m_guiControl); }
            set { CRuntimeEngine.SetNormalFont((CREListBox*)m_guiControl, value); }
        }
        public unsafe uint NormalFontColor
        {
            get { return CRuntimeEngine.GetNormalFontColor((CREListBox*)m_guiControl); }
            set { CRuntimeEngine.SetNormalFontColor((CREListBox*)m_guiControl, value); }
        }
        public unsafe uint SelectedFont
        {
            get { return CRuntimeEngine.GetSelectedFont((CREListBox*)m_guiControl); }
            set { CRuntimeEngine.SetSelectedFont((CREListBox*)m_guiControl, value); }
        }
        public unsafe uint SelectedFontColor
        {
            get { return CRuntimeEngine.GetSelectedFontColor((CREListBox*)m_guiControl); }
            set { CRuntimeEngine.SetSelectedFontColor((CREListBox*)m_guiControl, value); }
        }
        /// <summary>
        /// Sets both values in one native call, with no re-read of the current values.
        /// </summary>
        public unsafe void SetBorder(int border, int margin)
        {
            CRuntimeEngine.SetBorder((CREListBox*)m_guiControl, border, margin);
        }
        public unsafe void RemoveItem(int Index)
        {
            CRuntimeEngine.RemoveItem((CREListBox*)m_guiControl, Index);
        }
        /// <summary>
        /// Removes an item by its data value rather than by position.
        /// </summary>
        public unsafe void RemoveItemByData(int itemData)
        {
            CRuntimeEngine.RemoveItemByData((CREListBox*)m_guiControl, itemData);
        }
        public unsafe void RemoveAllItems()
        {
            CRuntimeEngine.RemoveAllItems((CREListBox*)m_guiControl);
        }
        public unsafe void SetFixedTextHeight(bool @fixed, int height)
        {
            CRuntimeEngine.SetFixedTextHeight((CREListBox*)m_guiControl, @fixed, height);
        }
        public unsafe int GetTextHeight()
        {
            return CRuntimeEngine.GetTextHeight((CREListBox*)m_guiControl);
        }
    }

    /// <summary>
    /// Every property casts the control pointer to CREEditBox and forwards to a matching
    /// CRuntimeEngine getter or setter.
    /// </summary>
    public class MGUIIMEEditBox : MGUIControl
    {
        public event SSystem_ControlEvent OnTextChanged;
        /// <summary>
        /// Each raiser invokes its event only when handlers are attached.
        /// </summary>
        internal void TextChanged(MGUIControl sender) { if (OnTextChanged != null) OnTextChanged(sender); }
        public event SSystem_ControlEvent OnEnteredString;
        internal void EnteredString(MGUIControl sender) { if (OnEnteredString != null) OnEnteredString(sender); }

        internal unsafe MGUIIMEEditBox(CREIMEEditBox* guiControl) : base((CREControl*)guiControl) { }
        public unsafe int Spacing
        {
            get { return CRuntimeEngine.GetSpacing((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetSpacing((CREEditBox*)m_guiControl, value); }
        }
        public unsafe uint TextFont
        {
            get { return CRuntimeEngine.GetTextFont((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetTextFont((CREEditBox*)m_guiControl, value); }
        }
        public unsafe uint TextColor
        {
            get { return CRuntimeEngine.GetTextColor((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetTextColor((CREEditBox*)m_guiControl, value); }
        }
        public unsafe uint SelectedTextColor
        {
            get { return CRuntimeEngine.GetSelectedTextColor((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetSelectedTextColor((CREEditBox*)m_guiControl, value); }
        }
        public unsafe uint SelectedBackColor
        {
            get { return CRuntimeEngine.GetSelectedBackColor((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetSelectedBackColor((CREEditBox*)m_guiControl, value); }
        }
        public unsafe uint CaretColor
        {
            get { return CRuntimeEngine.GetCaretColor((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetCaretColor((CREEditBox*)m_guiControl, value); }
        }
        public unsafe int BorderWidth
        {
            get { return CRuntimeEngine.GetBorderWidth((CREEditBox*)m_guiControl); }
            set { CRuntimeEngine.SetBorderWidth((CREEditBox*)m_guiControl, value); }
        }
    }
}
