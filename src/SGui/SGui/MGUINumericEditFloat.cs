/*
 * Floating-point variant of the numeric edit wrapper, built over the same native control kind and
 * created with the same code 9. The constructor and the UnitScale setter both store 1 in the byte
 * at offset 2264 before doing anything else. The float scale, value and limits then live at
 * offsets separate from the integer fields MGUINumericEdit uses. Sub-control getters, button
 * width, label width and bMouseTrackingArrows behave exactly as in the integer class.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    /// Used for extreme accuracy Floating Point Number -- provides a small up and down button on the side of a number that increments the value by a fixed amount upon clicking on them
    ///  </summary>
    /// <remarks>
    /// Note: Click and hold mouse behavior for greater accuracy
    /// </remarks>
    public class MGUINumericEditFloat : MGUIStatic
    {
        internal unsafe MGUINumericEditFloat(CRENumericEdit* guiControl) : base((CREStatic*)guiControl) { }
        public unsafe MGUINumericEditFloat(int id, string text, int x, int y, int width, int height)
            : this((CRENumericEdit*)CRuntimeEngine.CreateControl(9, id, x, y, width, height))
        {
            *((sbyte*)m_guiControl + 2264) = 1;
            CRuntimeEngine.SetText((CREStatic*)m_guiControl, text);
        }
		#region Properties
        public unsafe MGUIEditBox control_EditBox
        {
            get
            {
                return new MGUIEditBox(Module1.NumericEditGetEditBox((CRENumericEdit*)m_guiControl));
            }
        }
        public unsafe MGUIButton control_UpButton
        {
            get
            {
                return new MGUIButton(Module1.NumericEditGetUpButton((CRENumericEdit*)m_guiControl));
            }
        }
        public unsafe MGUIButton control_DownButton
        {
            get
            {
                return new MGUIButton(Module1.NumericEditGetDownButton((CRENumericEdit*)m_guiControl));
            }
        }
        /// <summary>
        /// The getter reads the float at offset 2272 directly, while the setter stores 1 at offset
        /// 2264 again and then hands the scale to Module1, so reading and writing take different
        /// paths.
        /// </summary>
        public unsafe float UnitScale
        {
            get
            {
                return *(float*)((int)m_guiControl + 2272);
            }
            set
            {
                *((sbyte*)m_guiControl + 2264) = 1;
                Module1.NumericEditSetFloatUnitScale((CRENumericEdit*)m_guiControl, value);
            }
        }
        public unsafe float Value
        {
            get
            {
                // Float at offset 2280, separate from the int at 2276 that MGUINumericEdit.Value
                // reads.
                return *(float*)((int)m_guiControl + 2280);
            }
        }

        /// <summary>
        /// ValueMin at offset 2296 and ValueMax at 2292 are raw float writes with no range check.
        /// </summary>
        public unsafe float ValueMin
        {
            get
            {
                return *(float*)((int)m_guiControl + 2296);
            }
            set
            {
                *(float*)((int)m_guiControl + 2296) = value;
            }
        }
        public unsafe float ValueMax
        {
            get
            {
                return *(float*)((int)m_guiControl + 2292);
            }
            set
            {
                *(float*)((int)m_guiControl + 2292) = value;
            }
        }
        public unsafe int ButtonWidth
        {
            get
            {
                return Module1.NumericEditGetButtonWidth((CRENumericEdit*)m_guiControl);
            }
            set
            {
                Module1.NumericEditSetButtonWidth((CRENumericEdit*)m_guiControl, value);
            }
        }
        public unsafe int LabelWidth
        {
            get
            {
                return Module1.NumericEditGetLabelWidth((CRENumericEdit*)m_guiControl);
            }
            set
            {
                Module1.NumericEditSetLabelWidth((CRENumericEdit*)m_guiControl, value);
            }
        }
        public unsafe bool bMouseTrackingArrows
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)m_guiControl + 2300) == 0 ? false : true;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *(bool*)((byte*)m_guiControl + 2300) = value;
            }
        }
		#endregion 
    }
}
