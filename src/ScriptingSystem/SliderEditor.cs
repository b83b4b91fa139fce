/*
 * Property-grid editors. SliderEditor shows a Slider in a dropdown for double, float or int
 * properties, sized by an optional SliderRange attribute. While the dropdown is open, a shared 200
 * ms timer copies the slider's latest value into the edited object through static pending fields,
 * so changes appear live, and the final value is returned when the dropdown closes. FileSaveEditor
 * shows a Save button that opens a save dialog, stores the chosen name in the property, then calls
 * the method named by a SaveMethod attribute on the edited instance.
 */
using System;
using System.Drawing.Design;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ScriptingSystem
{
    [
         PermissionSetAttribute(SecurityAction.InheritanceDemand, Name = "FullTrust"),
         PermissionSetAttribute(SecurityAction.LinkDemand,        Name = "FullTrust")
    ]
    public partial class SliderEditor : UITypeEditor
    {
        /// <summary>
        /// Set false while a slider dropdown is open and true after it closes.
        /// </summary>
        static public bool Rendering;

        /// <summary>
        /// One timer is shared by every SliderEditor. EditValue attaches Timer_Tick only while its
        /// dropdown is open and detaches it afterwards.
        /// </summary>
        public static System.Windows.Forms.Timer timer= new System.Windows.Forms.Timer();

        public SliderEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
 
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {


            // Values of any other type are returned unchanged, with no dropdown shown.
            if ((value.GetType() != typeof(System.Double)) && (value.GetType() != typeof(System.Single)) && ((value.GetType() != typeof(int))))
            {
                return value;
            }

            Slider uctlSlider;
            int c;
            int factor=1;
            int maxValue = 100;
            int minValue = 0;

            SliderRange range;
            // The first SliderRange attribute found sets the bounds and factor. Without one, the
            // range is 0 to 100 with a factor of 1.
            if (0 < context.PropertyDescriptor.Attributes.Count)
            {
                for (c = 0; c < context.PropertyDescriptor.Attributes.Count; c++)
                {
                    if (context.PropertyDescriptor.Attributes[c].GetType() == typeof(SliderRange))
                    {
                        range = (SliderRange)context.PropertyDescriptor.Attributes[c];
                        minValue = range.MinValue;
                        maxValue = range.MaxValue;
                        factor = range.Factor;
                        break;
                    }
                }
            }


            // A value whose scaled position falls outside the range is returned unedited, since a
            // TrackBar refuses such a Value. For example, with factor 100, 0.5 gives 50 and is
            // edited, while 1.5 gives 150 and is returned as is.
            if ((Convert.ToInt32(Convert.ToDouble(value) * factor) > maxValue) || (Convert.ToInt32(Convert.ToDouble(value) * factor) < minValue))
            {
                return value;
            }
        
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (svc != null)
            {
                uctlSlider = new Slider();
             
                uctlSlider.trackBar1.Maximum = maxValue;
                uctlSlider.trackBar1.Minimum = minValue;
                // The context rides on the track bar and the factor on the label, so
                // TrackBar_ValueChanged can recover both from the sender alone.
                uctlSlider.trackBar1.Tag = context;
  
                uctlSlider.label1.Tag = factor;

                uctlSlider.trackBar1.ValueChanged += new EventHandler(TrackBar_ValueChanged);

                // Stopping first keeps any earlier tick from firing while the interval and handler
                // are being reset.
                timer.Stop();


                Rendering = false;

                timer.Interval = 200;
                timer.Tick += new EventHandler(Timer_Tick);
           

                // Setting Value can raise ValueChanged, which stores a pending value; the first
                // tick then writes that same value back unchanged.
                if (value.GetType() == typeof(Single))
                {
                    uctlSlider.trackBar1.Value = Convert.ToInt32(((Single)value * factor));
                }
                else if (value.GetType() == typeof(Double))
                {
                  uctlSlider.trackBar1.Value = Convert.ToInt32(((Double)value * factor));
                }
                else if (value.GetType() == typeof(int))
                {
                    uctlSlider.trackBar1.Value = Convert.ToInt32((int)value * factor);
                }


                timer.Start();

                // DropDownControl returns only when the dropdown closes. Meanwhile, timer ticks
                // keep running on the UI thread and push slider changes into the property.
                svc.DropDownControl(uctlSlider);


                // Each call attaches one Timer_Tick, so removing it here keeps a single handler on
                // the shared timer.
                timer.Stop();
                timer.Tick -= new EventHandler(Timer_Tick);

                Rendering = true;
                // the track bar keeps its value once disposed
                uctlSlider.Dispose();
 
            
                // The position divided by the factor is returned in the value's own type, and the
                // property grid applies it as the final value.
                if (value.GetType() == typeof(Double))
                {
                    
                    return uctlSlider.trackBar1.Value / (double)factor;
                }
                else if (value.GetType() == typeof(Single))
                {
                 
                    return uctlSlider.trackBar1.Value / (float)factor;
                }
                else if (value.GetType() == typeof(int))
                {
                    // Integer division truncates: position 7 with factor 2 gives 3.
                    return (Convert.ToInt32(uctlSlider.trackBar1.Value / factor));
                }

            }

            return value;

        }

        /// <summary>
        /// Declared without override, so this is a new member, and calls made through a
        /// UITypeEditor reference reach the base method instead.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        // The slider's last value, not yet given to the property
        static System.ComponentModel.ITypeDescriptorContext pendingContext;
        static object pendingValue;

        private void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar trackBar = (TrackBar)sender;
            System.ComponentModel.ITypeDescriptorContext context = (System.ComponentModel.ITypeDescriptorContext)trackBar.Tag;
            // The factor comes back from the Slider's label Tag, where EditValue stored it.
            int factor = Convert.ToInt32(((Slider)trackBar.Parent).label1.Tag);
            Type type = context.PropertyDescriptor.PropertyType;

            // Chooses the division by the property's declared type; the last branch covers int
            // with integer division.
            if (type == typeof(Double))
                pendingValue = trackBar.Value / (double)factor;
            else if (type == typeof(Single))
                pendingValue = trackBar.Value / (float)factor;
            else
                pendingValue = trackBar.Value / factor;
            // Stored after pendingValue, so a tick that finds pendingContext set also finds the
            // matching value.
            pendingContext = context;
        }

        // While the slider is down, its value reaches the edited object a few times a second
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (pendingContext == null)
                return;
            System.ComponentModel.ITypeDescriptorContext context = pendingContext;
            // Cleared before SetValue, so each slider position is written only once and ticks with
            // nothing new do nothing.
            pendingContext = null;
            context.PropertyDescriptor.SetValue(context.Instance, pendingValue);
        }
    }

    /// <summary>
    /// Names a method that FileSaveEditor invokes with no arguments on the edited instance after a
    /// file name is chosen; the name defaults to an empty string.
    /// </summary>
    public class SaveMethod : Attribute
    {
        string methodName;

        public SaveMethod()
        {
            methodName="";
        }
        public string MethodName
        {
            get
            { return methodName; }
            set
            {methodName=value;}
        }
    }

    [
        PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust"),
        PermissionSetAttribute(SecurityAction.InheritanceDemand, Name = "FullTrust")
    ]
    public class FileSaveEditor : UITypeEditor
    {
        /// <summary>
        /// Holds the name that EditValue returns. Button_Click is bound to this same editor and
        /// updates it while the dropdown is open.
        /// </summary>
        string filename;


        public FileSaveEditor()
        {
            filename = "";
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
     
         
            return UITypeEditorEditStyle.DropDown;
        }
    

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Button uctlFile;

            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (svc != null)
            {
                uctlFile = new Button();
                uctlFile.Tag = context;
                uctlFile.Text = "Save";

                uctlFile.Click += new EventHandler(Button_Click);
                // Seeded with the current value, so closing the dropdown without saving returns it
                // unchanged.
                filename = (string)value;
                svc.DropDownControl(uctlFile);

                // Returns whatever Button_Click left in filename when the dropdown closed.
                return filename;

            }
        
            return value;
        }

        public void Button_Click(object sender, EventArgs e)
        {


 
            System.ComponentModel.ITypeDescriptorContext context = (System.ComponentModel.ITypeDescriptorContext)((Button)sender).Tag; 
            SaveFileDialog fd = new SaveFileDialog();
            // The dialog opens on the property's current file name. filename is reset to that name
            // before the dialog shows, so a cancelled dialog leaves the old name in place.
            fd.FileName = (string)(context.PropertyDescriptor.GetValue(context.Instance));

            fd.Filter = "Fluid Effect File|*.fef";

            filename = fd.FileName;
            if (fd.ShowDialog() == DialogResult.OK)
            {
           
                filename = fd.FileName;
                // The property is set here directly, and the same name is also returned later by
                // EditValue.
                context.PropertyDescriptor.SetValue(context.Instance,filename);
                int c;

                if (0 < context.PropertyDescriptor.Attributes.Count)
                {
                    for (c = 0; c < context.PropertyDescriptor.Attributes.Count; c++)
                    {
                        if (context.PropertyDescriptor.Attributes[c].GetType() == typeof(SaveMethod))
                        {
                            SaveMethod saveMethod;
                            saveMethod = (SaveMethod)context.PropertyDescriptor.Attributes[c];

                            // The lookup covers public and non-public instance methods declared on
                            // the instance's own type, not inherited ones, and passes no
                            // arguments. Only the first SaveMethod attribute is used.
                            context.Instance.GetType().InvokeMember(
                                saveMethod.MethodName,
                                System.Reflection.BindingFlags.InvokeMethod |
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance |
                                System.Reflection.BindingFlags.DeclaredOnly,
                                null,
                                context.Instance, null);
                            break;
                        }
                    }
                }

            }
            fd.Dispose();

        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

    }
}
