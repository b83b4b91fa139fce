// Stand-in for the engine's in-game GUI: CRuntimeEngine's dialog layer (CREDialog and its controls,
// combo/list items, tab pages, CGUIWindow and the GUI window manager) and the console (GUIConsole of
// InternalUtilityMethods.GetGUIConsole). It keeps what it is given (in arena memory at the offsets the
// wrappers read, lists by owner address) and sends a dialog's events through its hooked handler, i.e. the
// project's Module1.SSystemGUIDialogEvent, when StandInGui (the surface a test or the example drives)
// clicks, checks, slides, types or selects; typed console lines go to Module1.SSystemProcess*ConsoleCommand.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct CGUIWindow
{
    /// <summary>
    /// Blocks from NativeHeap are cast to these fixed-layout structs, and links between objects are
    /// not stored in the structs but in CRuntimeEngine's lists, keyed by the owner's address. List
    /// creates an owner's list on first use, and Forget drops it. SetDialog copies a dialog address
    /// down through containers, tab pages and numeric-edit parts so that every nested control knows
    /// its dialog. StandInGui first checks Reachable, then changes the control's fields itself, and
    /// passes events through SendEvent to the handler stored on the dialog. SendEvent drops any
    /// event not marked as user-triggered.
    /// </summary>
    [FieldOffset(0)] public bool Visible;
    [FieldOffset(1)] public bool Enabled;
    [FieldOffset(2)] public bool Focusable;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
public partial struct CREDialog
{
    [FieldOffset(1)] public bool Draggable;
    [FieldOffset(2)] public bool DrawBackground;
    [FieldOffset(3)] public bool Minimized;
    [FieldOffset(4)] public int X;
    [FieldOffset(8)] public int Y;
    [FieldOffset(12)] public int Width;
    [FieldOffset(16)] public int Height;
    [FieldOffset(20)] public int CaptionHeight;
    [FieldOffset(24)] public uint TextFont;
    [FieldOffset(28)] public uint TextColor;
    [FieldOffset(32)] public int UserData;
    [FieldOffset(36)] public bool EnableCaption;
    [FieldOffset(37)] public bool EnableMinimize;
    [FieldOffset(40)] public int Window;
    [FieldOffset(44)] public int EventHandler;
    [FieldOffset(48)] public int RenderCount;
    [FieldOffset(52)] public float RenderTime;
}

// The native side of a dialog's callback: which managed dialog (ScriptingEngine.s_dialogs key) gets the events
[StructLayout(LayoutKind.Explicit, Size = 4)]
public partial struct DialogEventHandler
{
    [FieldOffset(0)] public int DialogIndex;
}

[StructLayout(LayoutKind.Explicit, Size = 124)]
public partial struct CREControl
{
    [FieldOffset(0)] public int Type;
    [FieldOffset(4)] public int UserInt;
    [FieldOffset(8)] public int ID;
    [FieldOffset(12)] public int UserData;
    [FieldOffset(16)] public int UserData2;
    [FieldOffset(20)] public int X;
    [FieldOffset(24)] public int Y;
    [FieldOffset(28)] public int Width;
    [FieldOffset(32)] public int Height;
    [FieldOffset(36)] public byte HasFocus;
    [FieldOffset(37)] public byte MouseOver;
    [FieldOffset(38)] public bool Selected;
    [FieldOffset(39)] public bool Enabled;
    [FieldOffset(56)] public int Dialog;
    [FieldOffset(60)] public int Parent;
    public int GetUserData() { return UserData; }
    public void SetUserData(int value) { UserData = value; }
    public int GetUserData2() { return UserData2; }
    public void SetUserData2(int value) { UserData2 = value; }
    public int GetControlID() { return ID; }
    public void SetControlID(int value) { ID = value; }
    public bool GetSelected() { return Selected; }
    public void SetSelected(bool value) { Selected = value; }
}

[StructLayout(LayoutKind.Explicit, Size = 2264)]
public unsafe partial struct CREStatic
{
    [FieldOffset(124)] public fixed char Text[1024];
    [FieldOffset(2176)] public uint TextFormat;
}

[StructLayout(LayoutKind.Explicit, Size = 2264)]
public partial struct CREButton { }

[StructLayout(LayoutKind.Explicit, Size = 2268)]
public partial struct CRECheckBox
{
    [FieldOffset(2264)] public bool Checked;
    public bool GetChecked() { return Checked; }
    public void SetChecked(bool value) { Checked = value; }
}

[StructLayout(LayoutKind.Explicit, Size = 2272)]
public unsafe partial struct CRERadioButton
{
    [FieldOffset(2264)] public bool Checked;
    [FieldOffset(2268)] public uint ButtonGroup;
    public uint GetButtonGroup() { return ButtonGroup; }
    public void SetButtonGroup(uint value) { ButtonGroup = value; }
    // Checking one radio button of a group unchecks the others of its dialog
    public void SetChecked(bool value, bool clearGroup)
    {
        fixed (CRERadioButton* self = &this)
        {
            if (value && clearGroup && Dialog(self) != 0)
                Uncheck((void*)Dialog(self), ButtonGroup);
        }
        Checked = value;
    }
    static int Dialog(CRERadioButton* self) { return ((CREControl*)self)->Dialog; }
    // The dialog's controls, and those on its tab controls' pages
    static void Uncheck(void* owner, uint group)
    {
        foreach (IntPtr p in CRuntimeEngine.List(owner))
        {
            CRERadioButton* other = (CRERadioButton*)p;
            if (((CREControl*)other)->Type == 3 && other->ButtonGroup == group) other->Checked = false;
            if (((CREControl*)other)->Type == 8) foreach (IntPtr page in CRuntimeEngine.List(other)) Uncheck((void*)page, group);
        }
    }
}

[StructLayout(LayoutKind.Explicit, Size = 2288)]
public partial struct CREComboBox
{
    [FieldOffset(2264)] public int Selected;
    [FieldOffset(2268)] public uint DropHeight;
    [FieldOffset(2272)] public int ScrollBarWidth;
}

[StructLayout(LayoutKind.Explicit, Size = 140)]
public partial struct CRESlider
{
    [FieldOffset(124)] public float UnitScale;
    [FieldOffset(128)] public int Value;
    [FieldOffset(132)] public int Min;
    [FieldOffset(136)] public int Max;
    public int GetValue() { return Value; }
    public void SetValue(int value) { Value = Math.Max(Min, Math.Min(Max, value)); }
    public int GetMin() { return Min; }
    public int GetMax() { return Max; }
    public void SetRange(int min, int max) { Min = min; Max = max; SetValue(Value); }
}

[StructLayout(LayoutKind.Explicit, Size = 140)]
public partial struct CREScrollBar
{
    [FieldOffset(124)] public int PageSize;
    [FieldOffset(128)] public int TrackPos;
    [FieldOffset(132)] public int TrackStart;
    [FieldOffset(136)] public int TrackEnd;
    public int GetPageSize() { return PageSize; }
    public void SetPageSize(int value) { PageSize = value; SetTrackPos(TrackPos); }
    public int GetTrackPos() { return TrackPos; }
    public void SetTrackPos(int value) { TrackPos = Math.Max(TrackStart, Math.Min(Math.Max(TrackStart, TrackEnd - PageSize), value)); }
    public int GetTrackStart() { return TrackStart; }
    public int GetTrackEnd() { return TrackEnd; }
    public void SetTrackRange(int start, int end) { TrackStart = start; TrackEnd = end; SetTrackPos(TrackPos); }
}

[StructLayout(LayoutKind.Explicit, Size = 2200)]
public unsafe partial struct CREEditBox
{
    [FieldOffset(124)] public int Spacing;
    [FieldOffset(128)] public uint TextFont;
    [FieldOffset(132)] public uint TextColor;
    [FieldOffset(136)] public uint SelectedTextColor;
    [FieldOffset(140)] public uint SelectedBackColor;
    [FieldOffset(144)] public uint CaretColor;
    [FieldOffset(148)] public int BorderWidth;
    [FieldOffset(152)] public fixed char Text[1024];
    public int GetSpacing() { return Spacing; }
    public void SetSpacing(int v) { Spacing = v; }
    public uint GetTextFont() { return TextFont; }
    public void SetTextFont(uint v) { TextFont = v; }
    public uint GetTextColor() { return TextColor; }
    public void SetTextColor(uint v) { TextColor = v; }
    public uint GetSelectedTextColor() { return SelectedTextColor; }
    public void SetSelectedTextColor(uint v) { SelectedTextColor = v; }
    public uint GetSelectedBackColor() { return SelectedBackColor; }
    public void SetSelectedBackColor(uint v) { SelectedBackColor = v; }
    public uint GetCaretColor() { return CaretColor; }
    public void SetCaretColor(uint v) { CaretColor = v; }
    public int GetBorderWidth() { return BorderWidth; }
    public void SetBorderWidth(int v) { BorderWidth = v; }
}

[StructLayout(LayoutKind.Explicit, Size = 2200)]
public partial struct CREIMEEditBox { }

[StructLayout(LayoutKind.Explicit, Size = 176)]
public partial struct CREListBox
{
    [FieldOffset(124)] public uint Style;
    [FieldOffset(128)] public int Selected;
    [FieldOffset(132)] public int Border;
    [FieldOffset(136)] public int Margin;
    [FieldOffset(140)] public uint NormalFont;
    [FieldOffset(144)] public uint NormalFontColor;
    [FieldOffset(148)] public uint SelectedFont;
    [FieldOffset(152)] public uint SelectedFontColor;
    [FieldOffset(156)] public int ScrollBarWidth;
    [FieldOffset(160)] public bool FixedTextHeight;
    [FieldOffset(164)] public int TextHeight;
}

// Tab header of a page
[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct CRETab
{
    [FieldOffset(0)] public int Page;
}

[StructLayout(LayoutKind.Explicit, Size = 532)]
public unsafe partial struct REPage
{
    [FieldOffset(0)] public int TabPtr;
    public CRETab* Tab { get { return (CRETab*)TabPtr; } }
    public int PageSize { get { fixed (REPage* self = &this) return CRuntimeEngine.List(self).Count; } }
    public CREControl* GetControl(int index) { fixed (REPage* self = &this) return (CREControl*)CRuntimeEngine.List(self)[index]; }
    public void Constructor()
    {
        CRETab* tab = (CRETab*)NativeHeap.New(16);
        fixed (REPage* self = &this) tab->Page = (int)self;
        TabPtr = (int)tab;
    }
    public void Deconstructor()
    {
        NativeHeap.Delete(Tab);
        TabPtr = 0;
        fixed (REPage* self = &this) CRuntimeEngine.Forget(self);
    }
}

[StructLayout(LayoutKind.Explicit, Size = 132)]
public unsafe partial struct CRETabPages
{
    [FieldOffset(124)] public int CurrentTab;
    List<IntPtr> Pages { get { fixed (CRETabPages* self = &this) return CRuntimeEngine.List(self); } }
    public int TabCount { get { return Pages.Count; } }
    public REPage* GetCurrentTabPage(int index)
    {
        return index >= 0 && index < Pages.Count ? (REPage*)Pages[index] : null;
    }
    public bool IsSelected(CRETab* tab)
    {
        REPage* page = GetCurrentTabPage(CurrentTab);
        return page != null && page->Tab == tab;
    }
    // A page is made when a control is put on a tab index the control does not have yet
    public void AddControlToTabPage(int i, CREControl* control)
    {
        if (i < 0) return;
        while (Pages.Count <= i)
        {
            REPage* page = (REPage*)NativeHeap.New(532);
            page->Constructor();
            Pages.Add((IntPtr)page);
        }
        CRuntimeEngine.List((REPage*)Pages[i]).Add((IntPtr)control);
        fixed (CRETabPages* self = &this)
        {
            control->Parent = (int)self;
            CRuntimeEngine.SetDialog(control, ((CREControl*)self)->Dialog);
        }
    }
}

[StructLayout(LayoutKind.Explicit, Size = 2324)]
public partial struct CRENumericEdit
{
    [FieldOffset(2264)] public sbyte IsFloat;
    [FieldOffset(2268)] public int UnitScale;
    [FieldOffset(2272)] public float FUnitScale;
    [FieldOffset(2276)] public int Value;
    [FieldOffset(2280)] public float FValue;
    [FieldOffset(2284)] public int Max;
    [FieldOffset(2288)] public int Min;
    [FieldOffset(2292)] public float FMax;
    [FieldOffset(2296)] public float FMin;
    [FieldOffset(2300)] public bool MouseTrackingArrows;
    [FieldOffset(2304)] public int EditBox;
    [FieldOffset(2308)] public int UpButton;
    [FieldOffset(2312)] public int DownButton;
    [FieldOffset(2316)] public int ButtonWidth;
    [FieldOffset(2320)] public int LabelWidth;
}

[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct CPictureLabel
{
    [FieldOffset(124)] public int Texture;
    [FieldOffset(144)] public int SourceBlend;
    [FieldOffset(148)] public int DestBlend;
    [FieldOffset(156)] public float Opacity;
    public void SetTexture(Texture* texture) { Texture = (int)texture; }
}

[StructLayout(LayoutKind.Explicit, Size = 124)]
public partial struct CREContainer { }

// The console object's GUIConsole (at +20 of what GetGUIConsole returns)
[StructLayout(LayoutKind.Explicit, Size = 508)]
public partial struct GUIConsole
{
    [FieldOffset(0)] public bool ConsoleOn;
    [FieldOffset(1)] public bool ChatLineOn;
    [FieldOffset(2)] public bool TeamChat;
    [FieldOffset(428)] public int RecentLines;
    [FieldOffset(432)] public float FadeLineOpacityFactor;
    [FieldOffset(436)] public bool DrawChatLines;
    [FieldOffset(437)] public bool AllowConsoleToggling;
    [FieldOffset(500)] public int CursorPosition;
}

public static unsafe class CRuntimeEngine
{
    // Lists kept by owner address: a dialog's or container's controls, a combo's/list's items,
    // a tab control's pages, a page's controls, a numeric edit's edit box and buttons, the window z-order
    static readonly Dictionary<long, List<IntPtr>> s_lists = new Dictionary<long, List<IntPtr>>();
    internal static List<IntPtr> List(void* owner)
    {
        List<IntPtr> list;
        if (!s_lists.TryGetValue((long)owner, out list)) s_lists[(long)owner] = list = new List<IntPtr>();
        return list;
    }
    internal static void Forget(void* owner) { s_lists.Remove((long)owner); }

    static readonly uint[] s_sizes = { 2264, 2264, 2268, 2272, 2288, 140, 2200, 2200, 132, 2324, 176, 140, 124, 160, 2272 };
    // Control types: 0 button, 1 static, 2 check box, 3 radio, 4 combo, 5 slider, 6 edit, 7 IME edit,
    // 8 tab pages, 9 numeric edit, 10 list box, 11 scroll bar, 12 container, 13 picture label, 14 text box
    public static CREControl* CreateControl(int type, int id, int x, int y, int width, int height)
    {
        CREControl* c = (CREControl*)NativeHeap.New(s_sizes[type]);
        c->Type = type; c->UserInt = -1; c->ID = id; c->Enabled = true;
        c->X = x; c->Y = y; c->Width = width; c->Height = height;
        if (type <= 4 || type == 9 || type == 14) ((CREStatic*)c)->TextFormat = 1 | 4;
        switch (type)
        {
            case 4: ((CREComboBox*)c)->Selected = -1; ((CREComboBox*)c)->DropHeight = 100; break;
            case 5: ((CRESlider*)c)->UnitScale = 1; ((CRESlider*)c)->SetRange(0, 100); ((CRESlider*)c)->SetValue(50); break;
            case 9:
                CRENumericEdit* n = (CRENumericEdit*)c;
                n->UnitScale = 1; n->FUnitScale = 1; n->ButtonWidth = height;
                n->Max = int.MaxValue; n->Min = int.MinValue; n->FMax = float.MaxValue; n->FMin = -float.MaxValue;
                n->EditBox = (int)CreateControl(6, id, x, y, width - height, height);
                n->UpButton = (int)CreateControl(0, id, x + width - height, y, height, height / 2);
                n->DownButton = (int)CreateControl(0, id, x + width - height, y + height / 2, height, height / 2);
                foreach (int sub in new[] { n->EditBox, n->UpButton, n->DownButton })
                {
                    ((CREControl*)sub)->Parent = (int)c;
                    List(c).Add((IntPtr)sub);
                }
                break;
            case 10: ((CREListBox*)c)->Selected = -1; break;
            case 11: ((CREScrollBar*)c)->PageSize = 1; break;
            case 13: ((CPictureLabel*)c)->Opacity = 1; break;
        }
        return c;
    }

    public static void SetText(CREStatic* c, string text)
    {
        text = text ?? "";
        int n = Math.Min(text.Length, 1023);
        for (int i = 0; i < n; i++) c->Text[i] = text[i];
        c->Text[n] = '\0';
    }
    public static void SetTextFormat(CREStatic* c, uint format) { c->TextFormat = format; }

    // A control (and what it holds) belongs to the dialog it, or its container, was put on
    internal static void SetDialog(CREControl* c, int dialog)
    {
        c->Dialog = dialog;
        foreach (IntPtr p in List(c))
        {
            if (c->Type == 8)
                foreach (IntPtr q in List((void*)p)) SetDialog((CREControl*)q, dialog);
            else if (c->Type != 4 && c->Type != 10)
                SetDialog((CREControl*)p, dialog);
        }
    }

    // Dialog's controls
    public static int AddControl(CREDialog* d, CREControl* c)
    {
        List(d).Add((IntPtr)c);
        SetDialog(c, (int)d);
        return List(d).Count - 1;
    }
    public static void AddControl(CREContainer* container, CREControl* c)
    {
        List(container).Add((IntPtr)c);
        c->Parent = (int)container;
        SetDialog(c, ((CREControl*)container)->Dialog);
    }
    public static void InsertControl(CREDialog* d, int index, CREControl* c)
    {
        List(d).Insert(index, (IntPtr)c);
        SetDialog(c, (int)d);
    }
    public static void RemoveControlAt(CREDialog* d, int index)
    {
        SetDialog((CREControl*)List(d)[index], 0);
        List(d).RemoveAt(index);
    }
    public static void RemoveControl(CREDialog* d, int id)
    {
        List<IntPtr> list = List(d);
        for (int i = 0; i < list.Count; i++)
            if (((CREControl*)list[i])->ID == id) { RemoveControlAt(d, i); return; }
    }
    public static void RemoveAllControls(CREDialog* d)
    {
        while (List(d).Count > 0) RemoveControlAt(d, 0);
    }
    public static bool ContainsControl(CREDialog* d, CREControl* c) { return List(d).Contains((IntPtr)c); }
    public static int IndexOfControl(CREDialog* d, CREControl* c) { return List(d).IndexOf((IntPtr)c); }
    public static int GetControlCount(CREDialog* d) { return List(d).Count; }
    public static int GetControlID(CREControl* c) { return c->ID; }
    internal static CREControl* FindControl(void* owner, int id)
    {
        foreach (IntPtr p in List(owner))
        {
            CREControl* c = (CREControl*)p;
            if (c->ID == id) return c;
        }
        return null;
    }

    // The dialog's callback gets the event when the user caused it
    public static void SendEvent(int dialog, uint nEvent, bool triggeredByUser, CREControl* control)
    {
        CREDialog* d = (CREDialog*)dialog;
        if (d == null || d->EventHandler == 0 || !triggeredByUser) return;
        Module1.SSystemGUIDialogEvent((DialogEventHandler*)d->EventHandler, nEvent, control->ID, control);
    }

    // Items (DXUT layout: WCHAR text[256], data at +512, selected flag at +532)
    static void* NewItem(string text, int data)
    {
        byte* item = (byte*)NativeHeap.New(536);
        for (int i = 0; i < Math.Min(text.Length, 255); i++) ((char*)item)[i] = text[i];
        *(int*)(item + 512) = data;
        return item;
    }
    static void RemoveItemAt(void* owner, int index)
    {
        NativeHeap.Delete((void*)List(owner)[index]);
        List(owner).RemoveAt(index);
    }
    static int IndexOfData(void* owner, int data)
    {
        List<IntPtr> list = List(owner);
        for (int i = 0; i < list.Count; i++)
            if (*(int*)((byte*)list[i] + 512) == data) return i;
        return -1;
    }

    // Combo box
    public static int AddItem(CREComboBox* c, string text, int data)
    {
        List(c).Add((IntPtr)NewItem(text ?? "", data));
        if (List(c).Count == 1) c->Selected = 0;
        return List(c).Count - 1;
    }
    public static void* GetItem(CREComboBox* c, uint index) { return (void*)List(c)[(int)index]; }
    public static uint GetNumItems(CREComboBox* c) { return (uint)List(c).Count; }
    public static int GetSelectedIndex(CREComboBox* c) { return c->Selected; }
    public static void* GetSelectedItem(CREComboBox* c) { return c->Selected < 0 ? null : (void*)List(c)[c->Selected]; }
    public static void SetSelectedByIndex(CREComboBox* c, uint index) { if (index < List(c).Count) c->Selected = (int)index; }
    public static void SetSelectedByData(CREComboBox* c, int data) { int i = IndexOfData(c, data); if (i >= 0) c->Selected = i; }
    public static void RemoveItem(CREComboBox* c, uint index)
    {
        if (index >= List(c).Count) return;
        RemoveItemAt(c, (int)index);
        if (c->Selected >= List(c).Count) c->Selected = List(c).Count - 1;
    }
    public static void RemoveAllItems(CREComboBox* c) { while (List(c).Count > 0) RemoveItemAt(c, 0); c->Selected = -1; }
    public static int GetDropHeight(CREComboBox* c) { return (int)c->DropHeight; }
    public static void SetDropHeight(CREComboBox* c, uint value) { c->DropHeight = value; }
    public static int GetScrollBarWidth(CREComboBox* c) { return c->ScrollBarWidth; }
    public static void SetScrollBarWidth(CREComboBox* c, int value) { c->ScrollBarWidth = value; }

    // List box (style 1: multi-selection)
    public static int AddItem(CREListBox* l, string text, int data)
    {
        List(l).Add((IntPtr)NewItem(text ?? "", data));
        return List(l).Count - 1;
    }
    public static void* GetItem(CREListBox* l, int index) { return (void*)List(l)[index]; }
    public static int GetSize(CREListBox* l) { return List(l).Count; }
    public static int GetSelectedIndex(CREListBox* l, int previousSelected)
    {
        if (l->Style == 0) return previousSelected < 0 ? l->Selected : -1;
        for (int i = previousSelected + 1; i < List(l).Count; i++)
            if (*((byte*)List(l)[i] + 532) != 0) return i;
        return -1;
    }
    public static void* GetSelectedItem(CREListBox* l, int previousSelected)
    {
        int i = GetSelectedIndex(l, previousSelected);
        return i < 0 ? null : (void*)List(l)[i];
    }
    public static void SelectItem(CREListBox* l, int index)
    {
        if (List(l).Count == 0) return;
        index = Math.Max(0, Math.Min(List(l).Count - 1, index));
        if (l->Style == 0)
            foreach (IntPtr p in List(l)) *((byte*)p + 532) = 0;
        *((byte*)List(l)[index] + 532) = 1;
        l->Selected = index;
    }
    public static void RemoveItem(CREListBox* l, int index)
    {
        if (index < 0 || index >= List(l).Count) return;
        RemoveItemAt(l, index);
        if (l->Selected >= List(l).Count) l->Selected = List(l).Count - 1;
    }
    public static void RemoveItemByData(CREListBox* l, int data) { RemoveItem(l, IndexOfData(l, data)); }
    public static void RemoveAllItems(CREListBox* l) { while (List(l).Count > 0) RemoveItemAt(l, 0); l->Selected = -1; }
    public static uint GetStyle(CREListBox* l) { return l->Style; }
    public static void SetStyle(CREListBox* l, uint value) { l->Style = value; }
    public static int GetScrollBarWidth(CREListBox* l) { return l->ScrollBarWidth; }
    public static void SetScrollBarWidth(CREListBox* l, int value) { l->ScrollBarWidth = value; }
    public static int GetBorder(CREListBox* l) { return l->Border; }
    public static int GetMargin(CREListBox* l) { return l->Margin; }
    public static void SetBorder(CREListBox* l, int border, int margin) { l->Border = border; l->Margin = margin; }
    public static uint GetNormalFont(CREListBox* l) { return l->NormalFont; }
    public static void SetNormalFont(CREListBox* l, uint v) { l->NormalFont = v; }
    public static uint GetNormalFontColor(CREListBox* l) { return l->NormalFontColor; }
    public static void SetNormalFontColor(CREListBox* l, uint v) { l->NormalFontColor = v; }
    public static uint GetSelectedFont(CREListBox* l) { return l->SelectedFont; }
    public static void SetSelectedFont(CREListBox* l, uint v) { l->SelectedFont = v; }
    public static uint GetSelectedFontColor(CREListBox* l) { return l->SelectedFontColor; }
    public static void SetSelectedFontColor(CREListBox* l, uint v) { l->SelectedFontColor = v; }
    public static void SetFixedTextHeight(CREListBox* l, bool isFixed, int height) { l->FixedTextHeight = isFixed; l->TextHeight = height; }
    public static int GetTextHeight(CREListBox* l) { return l->TextHeight; }

    // IME edit box (same fields as the edit box)
    public static int GetSpacing(CREEditBox* e) { return e->GetSpacing(); }
    public static void SetSpacing(CREEditBox* e, int v) { e->SetSpacing(v); }
    public static uint GetTextFont(CREEditBox* e) { return e->GetTextFont(); }
    public static void SetTextFont(CREEditBox* e, uint v) { e->SetTextFont(v); }
    public static uint GetTextColor(CREEditBox* e) { return e->GetTextColor(); }
    public static void SetTextColor(CREEditBox* e, uint v) { e->SetTextColor(v); }
    public static uint GetSelectedTextColor(CREEditBox* e) { return e->GetSelectedTextColor(); }
    public static void SetSelectedTextColor(CREEditBox* e, uint v) { e->SetSelectedTextColor(v); }
    public static uint GetSelectedBackColor(CREEditBox* e) { return e->GetSelectedBackColor(); }
    public static void SetSelectedBackColor(CREEditBox* e, uint v) { e->SetSelectedBackColor(v); }
    public static uint GetCaretColor(CREEditBox* e) { return e->GetCaretColor(); }
    public static void SetCaretColor(CREEditBox* e, uint v) { e->SetCaretColor(v); }
    public static int GetBorderWidth(CREEditBox* e) { return e->GetBorderWidth(); }
    public static void SetBorderWidth(CREEditBox* e, int v) { e->SetBorderWidth(v); }
}

internal unsafe partial class Module1
{
    static void* s_guiManager;
    // The GUI window manager: +0 the message-box window; its window z-order list (last = top)
    internal static void* GetGUIManager() { return s_guiManager != null ? s_guiManager : (s_guiManager = NativeHeap.New(16)); }
    internal static void GUIManagerSetMessageBoxWindow(void* manager, CGUIWindow* window) { *(int*)manager = (int)window; }
    internal static void GUIManagerBringToTop(void* manager, CGUIWindow* window)
    {
        CRuntimeEngine.List(manager).Remove((IntPtr)window);
        CRuntimeEngine.List(manager).Add((IntPtr)window);
    }

    // CREDialog
    internal static CREDialog* DialogConstructor(CREDialog* d)
    {
        CGUIWindow* w = (CGUIWindow*)NativeHeap.New(16);
        w->Enabled = true; w->Focusable = true;
        d->Window = (int)w;
        d->DrawBackground = true; d->CaptionHeight = 18; d->TextColor = 0xFFFFFFFF;
        GUIManagerBringToTop(GetGUIManager(), w);
        return d;
    }
    internal static void DialogDestructor(CREDialog* d)
    {
        CRuntimeEngine.RemoveAllControls(d);
        CRuntimeEngine.Forget(d);
        CRuntimeEngine.List(GetGUIManager()).Remove((IntPtr)d->Window);
        NativeHeap.Delete((void*)d->Window);
        d->Window = 0;
    }
    internal static CGUIWindow* DialogGetWindow(CREDialog* d) { return (CGUIWindow*)d->Window; }
    internal static void DialogSetEventHandler(CREDialog* d, DialogEventHandler* handler) { d->EventHandler = (int)handler; }
    internal static uint DialogGetTextFont(CREDialog* d) { return d->TextFont; }
    internal static void DialogSetTextFont(CREDialog* d, uint v) { d->TextFont = v; }
    internal static int DialogGetUserData(CREDialog* d) { return d->UserData; }
    internal static void DialogSetUserData(CREDialog* d, int v) { d->UserData = v; }
    internal static uint DialogGetTextColor(CREDialog* d) { return d->TextColor; }
    internal static void DialogSetTextColor(CREDialog* d, uint v) { d->TextColor = v; }
    internal static bool DialogGetMinimized(CREDialog* d) { return d->Minimized; }
    internal static void DialogSetMinimized(CREDialog* d, bool v) { d->Minimized = v && d->EnableMinimize; }
    internal static int DialogGetCaptionHeight(CREDialog* d) { return d->CaptionHeight; }
    internal static void DialogSetCaptionHeight(CREDialog* d, int v) { d->CaptionHeight = v; }
    internal static int DialogGetX(CREDialog* d) { return d->X; }
    internal static int DialogGetY(CREDialog* d) { return d->Y; }
    internal static void DialogSetLocation(CREDialog* d, int x, int y) { d->X = x; d->Y = y; }
    internal static int DialogGetWidth(CREDialog* d) { return d->Width; }
    internal static int DialogGetHeight(CREDialog* d) { return d->Height; }
    internal static void DialogSetSize(CREDialog* d, int w, int h) { d->Width = w; d->Height = h; }
    internal static bool DialogGetEnableMinimize(CREDialog* d) { return d->EnableMinimize; }
    internal static void DialogSetEnableMinimize(CREDialog* d, bool v) { d->EnableMinimize = v; if (!v) d->Minimized = false; }
    internal static bool DialogGetEnableCaption(CREDialog* d) { return d->EnableCaption; }
    internal static void DialogSetEnableCaption(CREDialog* d, bool v) { d->EnableCaption = v; }
    /// <summary>
    /// Nothing is drawn in this stub: rendering a visible dialog only increments RenderCount and
    /// adds elapsed to RenderTime, whereas the engine's dialog render draws the dialog.
    /// </summary>
    internal static void DialogRender(CREDialog* d, float elapsed)
    {
        if (!((CGUIWindow*)d->Window)->Visible) return;
        d->RenderCount++;
        d->RenderTime += elapsed;
    }
    internal static int ControlGetType(CREControl* c) { return c->Type; }

    // CGUIWindow
    internal static bool WindowGetVisible(CGUIWindow* w) { return w->Visible; }
    internal static void WindowSetVisible(CGUIWindow* w, bool v) { w->Visible = v; }
    internal static bool WindowGetEnabled(CGUIWindow* w) { return w->Enabled; }
    internal static void WindowSetEnabled(CGUIWindow* w, bool v) { w->Enabled = v; }
    internal static bool WindowGetFocusable(CGUIWindow* w) { return w->Focusable; }
    internal static void WindowSetFocusable(CGUIWindow* w, bool v) { w->Focusable = v; }

    // CRENumericEdit
    internal static CREEditBox* NumericEditGetEditBox(CRENumericEdit* n) { return (CREEditBox*)n->EditBox; }
    internal static CREButton* NumericEditGetUpButton(CRENumericEdit* n) { return (CREButton*)n->UpButton; }
    internal static CREButton* NumericEditGetDownButton(CRENumericEdit* n) { return (CREButton*)n->DownButton; }
    internal static int NumericEditGetButtonWidth(CRENumericEdit* n) { return n->ButtonWidth; }
    internal static void NumericEditSetButtonWidth(CRENumericEdit* n, int v) { n->ButtonWidth = v; }
    internal static int NumericEditGetLabelWidth(CRENumericEdit* n) { return n->LabelWidth; }
    internal static void NumericEditSetLabelWidth(CRENumericEdit* n, int v) { n->LabelWidth = v; }
    internal static void NumericEditSetFloatUnitScale(CRENumericEdit* n, float v) { n->FUnitScale = v; }
}

namespace ScriptingSystem
{
    public static unsafe partial class InternalUtilityMethods
    {
        static byte* s_console;
        internal static readonly List<string> s_consoleHistory = new List<string>();
        internal static readonly List<KeyValuePair<int, string>> s_waitingTeamChat = new List<KeyValuePair<int, string>>();

        public static void* GetGUIConsole()
        {
            if (s_console == null)
            {
                s_console = (byte*)NativeHeap.New(528);
                GUIConsole* c = (GUIConsole*)(s_console + 20);
                c->AllowConsoleToggling = true; c->DrawChatLines = true; c->FadeLineOpacityFactor = 1; c->RecentLines = 5;
            }
            return s_console;
        }
        // The console key (chatLine false) or the chat key (true) was pressed
        public static void RE_ConsoleToggled(GUIConsole* c, bool chatLine)
        {
            if (chatLine) c->ChatLineOn = true;
            else c->ConsoleOn = true;
            c->CursorPosition = 0;
        }
        public static void NativeGUIConsole_Hide(GUIConsole* c) { c->ConsoleOn = false; c->ChatLineOn = false; c->TeamChat = false; }
        public static bool NativeGUIConsole_IsTeamChat(GUIConsole* c) { return c->TeamChat; }
        public static bool NativeGUIConsole_IsChatLineOn(GUIConsole* c) { return c->ChatLineOn; }
        public static bool NativeGUIConsole_IsConsoleOn(GUIConsole* c) { return c->ConsoleOn; }
        public static void NativeGUIConsole_ClearHistory(GUIConsole* c) { s_consoleHistory.Clear(); c->CursorPosition = 0; }
        // Team chat that came before the local player's team was known is shown once it is: that team's lines
        public static void NativeGUIConsole_ReAdjustTeamMessages(GUIConsole* c, int team)
        {
            foreach (KeyValuePair<int, string> line in s_waitingTeamChat.FindAll(l => l.Key == team))
                s_consoleHistory.Add(line.Value);
            s_waitingTeamChat.RemoveAll(l => l.Key == team);
        }
        public static void NativeGUIConsole_ClearWaitingTeamChat(GUIConsole* c) { s_waitingTeamChat.Clear(); }
    }

    /// <summary>The engine's part for the GUI and the console: what the user does, raised on request.</summary>
    public static unsafe class StandInGui
    {
        static CREControl* N(MGUIControl c) { return c.m_guiControl; }

        // A control takes input when its dialog's window is visible and enabled and, on a tab control, its page is the current one
        static bool Reachable(CREControl* c)
        {
            if (c->Dialog == 0 || !c->Enabled) return false;
            CGUIWindow* w = (CGUIWindow*)((CREDialog*)c->Dialog)->Window;
            if (w == null || !w->Visible || !w->Enabled) return false;
            CREControl* parent = (CREControl*)c->Parent;
            if (parent != null && parent->Type == 8)
            {
                REPage* page = ((CRETabPages*)parent)->GetCurrentTabPage(((CRETabPages*)parent)->CurrentTab);
                if (page == null || !CRuntimeEngine.List(page).Contains((IntPtr)c)) return false;
            }
            return parent == null || Reachable(parent);
        }
        static void Send(CREControl* c, uint nEvent) { CRuntimeEngine.SendEvent(c->Dialog, nEvent, true, c); }

        /// <summary>Clicks a button (0x101), check box (toggles, 0x401), radio button (0x301) or a numeric edit's up/down button.</summary>
        public static bool Click(MGUIControl control)
        {
            CREControl* c = N(control);
            if (!Reachable(c)) return false;
            CRENumericEdit* n = (CRENumericEdit*)c->Parent;
            if (c->Type == 0 && n != null && ((CREControl*)n)->Type == 9)
            {
                int sign = n->UpButton == (int)c ? 1 : -1;
                if (n->IsFloat != 0) n->FValue = Math.Max(n->FMin, Math.Min(n->FMax, n->FValue + sign * n->FUnitScale));
                else n->Value = (int)Math.Max(n->Min, Math.Min(n->Max, (long)n->Value + sign * n->UnitScale));
                return true;
            }
            switch (c->Type)
            {
                case 0: Send(c, 0x101); return true;
                case 2: ((CRECheckBox*)c)->Checked = !((CRECheckBox*)c)->Checked; Send(c, 0x401); return true;
                case 3: ((CRERadioButton*)c)->SetChecked(true, true); Send(c, 0x301); return true;
            }
            return false;
        }

        /// <summary>Picks an item of a combo box (0x201) or list box (0x702).</summary>
        public static bool Select(MGUIControl control, int index)
        {
            CREControl* c = N(control);
            if (!Reachable(c) || index < 0 || index >= CRuntimeEngine.List(c).Count) return false;
            if (c->Type == 4) { ((CREComboBox*)c)->Selected = index; Send(c, 0x201); return true; }
            if (c->Type == 10) { CRuntimeEngine.SelectItem((CREListBox*)c, index); Send(c, 0x702); return true; }
            return false;
        }

        /// <summary>Double-clicks a list box item (0x701).</summary>
        public static bool DoubleClick(MGUIListBox list, int index)
        {
            if (!Select(list, index)) return false;
            Send(N(list), 0x701);
            return true;
        }

        /// <summary>Drags a slider; 0x501 when its value changes.</summary>
        public static bool Slide(MGUISlider slider, int value)
        {
            CRESlider* s = (CRESlider*)N(slider);
            if (!Reachable((CREControl*)s)) return false;
            int old = s->Value;
            s->SetValue(value);
            if (s->Value == old) return false;
            Send((CREControl*)s, 0x501);
            return true;
        }

        /// <summary>Types into an edit box (0x602), then Enter (0x601); a numeric edit's box takes the value on Enter.</summary>
        public static bool TypeText(MGUIControl edit, string text, bool enter)
        {
            CREEditBox* e = (CREEditBox*)N(edit);
            CREControl* c = (CREControl*)e;
            if ((c->Type != 6 && c->Type != 7) || !Reachable(c)) return false;
            int n = Math.Min(text.Length, 1023);
            for (int i = 0; i < n; i++) e->Text[i] = text[i];
            e->Text[n] = '\0';
            CRENumericEdit* ne = (CRENumericEdit*)c->Parent;
            if (ne != null && ((CREControl*)ne)->Type == 9)
            {
                float f;
                if (enter && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                {
                    if (ne->IsFloat != 0) ne->FValue = Math.Max(ne->FMin, Math.Min(ne->FMax, f));
                    else ne->Value = (int)Math.Max(ne->Min, Math.Min(ne->Max, Math.Round((double)f)));
                }
                return true;
            }
            Send(c, 0x602);
            if (enter) Send(c, 0x601);
            return true;
        }

        /// <summary>Clicks a tab of a tab control.</summary>
        public static bool SelectTab(MGUITabPages tabs, int index)
        {
            CRETabPages* t = (CRETabPages*)N(tabs);
            if (!Reachable((CREControl*)t) || index < 0 || index >= t->TabCount) return false;
            t->CurrentTab = index;
            return true;
        }

        static GUIConsole* Console { get { return (GUIConsole*)((byte*)InternalUtilityMethods.GetGUIConsole() + 20); } }

        /// <summary>The console key: toggles the console unless toggling is not allowed.</summary>
        public static bool PressConsoleKey()
        {
            GUIConsole* c = Console;
            if (!c->AllowConsoleToggling) return false;
            if (c->ConsoleOn) InternalUtilityMethods.NativeGUIConsole_Hide(c);
            else InternalUtilityMethods.RE_ConsoleToggled(c, false);
            return true;
        }

        /// <summary>The chat key (team chat or all).</summary>
        public static void PressChatKey(bool team)
        {
            InternalUtilityMethods.RE_ConsoleToggled(Console, true);
            Console->TeamChat = team;
        }

        /// <summary>A line typed into the open console: kept in the history and handed to the script; returns whether the script handled it.</summary>
        public static bool TypeConsoleLine(string line)
        {
            GUIConsole* c = Console;
            if (!c->ConsoleOn) return false;
            InternalUtilityMethods.s_consoleHistory.Add(line);
            c->CursorPosition = 0;
            sbyte* text = NativeHeap.NewString(line);
            try { return Module1.SSystemProcessLocalConsoleCommand(text); }
            finally { NativeHeap.Delete(text); }
        }

        /// <summary>A console command that arrived from a network client.</summary>
        public static void ClientConsoleCommand(IntPtr networkClient, string command)
        {
            sbyte* text = NativeHeap.NewString(command);
            try { Module1.SSystemProcessConsoleCommand((NetworkClient*)networkClient, text); }
            finally { NativeHeap.Delete(text); }
        }

        /// <summary>A team chat line that arrived before the local team is known.</summary>
        public static void ReceiveTeamChat(int team, string text)
        {
            InternalUtilityMethods.s_waitingTeamChat.Add(new KeyValuePair<int, string>(team, text));
        }

        public static IList<string> ConsoleHistory { get { return InternalUtilityMethods.s_consoleHistory.AsReadOnly(); } }
    }
}
