// Placeholder native types of the Gui area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct CGUIWindow {
}
public struct CPictureLabel {
}
public struct CREButton {
}
public struct CRECheckBox {
}
public struct CREComboBox {
}
public struct CREContainer {
}
public struct CREControl {
}
public struct CREDialog {
}
public struct CREEditBox {
}
public struct CREIMEEditBox {
}
public struct CREListBox {
}
public struct CRENumericEdit {
}
public struct CRERadioButton {
}
public struct CREScrollBar {
}
public struct CRESlider {
}
public struct CREStatic {
}
public struct CRETabPages {
}
public struct CREab {
}
public struct DialogEventHandler {
}
public struct GUIConsole {
    public struct historyLine {
    }
}
public struct REPage {
}
