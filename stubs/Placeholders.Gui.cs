// Placeholder native types of the Gui area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct CGUIWindow {
}
public partial struct CPictureLabel {
}
public partial struct CREButton {
}
public partial struct CRECheckBox {
}
public partial struct CREComboBox {
}
public partial struct CREContainer {
}
public partial struct CREControl {
}
public partial struct CREDialog {
}
public partial struct CREEditBox {
}
public partial struct CREIMEEditBox {
}
public partial struct CREListBox {
}
public partial struct CRENumericEdit {
}
public partial struct CRERadioButton {
}
public partial struct CREScrollBar {
}
public partial struct CRESlider {
}
public partial struct CREStatic {
}
public partial struct CRETabPages {
}
public partial struct CRETab {
}
public partial struct DialogEventHandler {
}
public partial struct GUIConsole {
    public partial struct historyLine {
    }
}
public partial struct REPage {
}
