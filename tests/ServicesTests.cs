/*
 * Tests engine services that scripts and the editor reach: time and speed scale, the framerate
 * cap, chat and console, actor sorting, input and its config, the profiler, the precacher, editor
 * selection and gizmo modes, prefabs, and the property-grid editors SliderEditor and
 * FileSaveEditor. Engine tests run frames through StandInEngine and EngineInput, then read what a
 * spawned ServiceProbe logged via Engine.Calls. Changed static settings such as SpeedScale,
 * MouseSensitivity, MouseInvertPitch and the framerate cap are set back before the test returns.
 * The editor tests open real WinForms forms and drive them with timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ScriptingSystem;
using Xunit;

public unsafe class ServicesTests
{
    /// <summary>
    /// Formats up to four decimals and drops trailing zeros, so 0.5f becomes "0.5".
    /// </summary>
    static string F(float f) { return f.ToString("0.####"); }

    [Fact]
    public void ScriptReadsTimeAndSpeedScaleAsFramesPass()
    {
        MWorld world = Engine.World();
        MActor probe = StandInEngine.Spawn(world, "ServiceProbe", "probe");
        // Three frames run at SpeedScale 1, 0.5 and 0. The probe logs scaled and unscaled delta
        // for the first two only, so the zero-scaled frame logs nothing. DeltaTime is then 0,
        // while absolute time still advances by three unscaled frames.
        float dt = EngineCore.FrameSeconds, start = MHelpers.GetAbsoluteSeconds();
        StandInEngine.RunFrames(1);
        MHelpers.SpeedScale = 0.5f;
        StandInEngine.RunFrames(1);
        MHelpers.SpeedScale = 0f;
        StandInEngine.RunFrames(1);
        MHelpers.SpeedScale = 1f;
        Assert.Equal(new[] { F(dt) + " " + F(dt) + " up", F(dt / 2) + " " + F(dt) + " up" }, Engine.Calls(probe));
        Assert.Equal(0f, MHelpers.DeltaTime);
        Assert.Equal(start + 3 * dt, MHelpers.GetAbsoluteSeconds(), 3);
    }

    [Fact]
    public void FramerateCapLengthensShortFrames()
    {
        // A cap of 10 sets a minimum frame of 0.1 s, so a 0.02 s frame is lengthened to 0.1 s. A
        // 0.25 s frame is already longer and stays as it is; with the cap off, 0.02 s stays too.
        MHelpers.EnableFramerateCap(10);
        EngineClock.Advance(0.02f);
        Assert.Equal(0.1f, MHelpers.UnscaledDeltaTime, 4);
        EngineClock.Advance(0.25f);
        Assert.Equal(0.25f, MHelpers.UnscaledDeltaTime, 4);
        MHelpers.DisableFramerateCap();
        EngineClock.Advance(0.02f);
        Assert.Equal(0.02f, MHelpers.UnscaledDeltaTime, 4);
    }

    [Fact]
    public void ChatAndConsoleShowHideAndClear()
    {
        // Opening the team chat for team 2 also counts as an open GUI, and hiding it clears both.
        MHelpers.ShowTeamChat(2);
        Assert.True(MHelpers.IsChatLineVisible());
        Assert.True(MHelpers.HasAnyGUIopen());
        MHelpers.HideChat();
        Assert.False(MHelpers.IsChatLineVisible());
        Assert.False(MHelpers.HasAnyGUIopen());
        // Toggle opens the console; ClearConsole empties its lines without hiding it.
        EngineConsole.Toggle();
        EngineConsole.Print("hello");
        Assert.True(MHelpers.IsConsoleVisible());
        MHelpers.ClearConsole();
        Assert.Empty(EngineConsole.Lines);
        MHelpers.HideConsole();
        Assert.False(MHelpers.IsConsoleVisible());
    }

    [Fact]
    public void SortActorsByDistance()
    {
        MWorld world = Engine.World();
        List<MActor> actors = new List<MActor>();
        foreach (float x in new[] { 5f, -1f, 3f })
        {
            MActor a = StandInEngine.Spawn(world, "Mover", "s" + x);
            a.Location.x = x;
            actors.Add(a);
        }
        // Ascending by distance from the origin: -1, 3, 5 are 1, 3 and 5 away.
        MHelpers.SortActors(actors, new MVector(0, 0, 0), true);
        Assert.Equal(new[] { "s-1", "s3", "s5" }, actors.Select(a => a.Name));
        // Descending from (-2,0,0): distances 7, 5 and 1 give s5, s3, s-1.
        MHelpers.SortActors(actors, new MVector(-2, 0, 0), false);
        Assert.Equal(new[] { "s5", "s3", "s-1" }, actors.Select(a => a.Name));
    }

    [Fact]
    public void ScriptReadsPressedControlAndMouse()
    {
        MWorld world = Engine.World();
        MActor probe = StandInEngine.Spawn(world, "ServiceProbe", "input");
        EngineInput.Press(7);
        StandInEngine.RunFrames(2);
        EngineInput.Release(7);
        StandInEngine.RunFrames(1);
        // Each call text is cut after its second space, keeping the rest: the press frame logs
        // "down pressed", the held frame "down", and the release frame "up released".
        Assert.Equal(new[] { "down pressed", "down", "up released" }, Engine.Calls(probe).Select(c => c.Substring(c.IndexOf(' ', c.IndexOf(' ') + 1) + 1)));

        // With updates off, moving the mouse leaves the yaw unchanged.
        MInput.UpdateMouseInput = false;
        float yaw = MInput.mouseYaw;
        EngineInput.MoveMouse(10, 0);
        Assert.Equal(yaw, MInput.mouseYaw);
        MInput.UpdateMouseInput = true;
        // Sensitivity 0.5 halves the motion, so dx 10 adds 5 to the yaw. Inverting the pitch turns
        // dy 4 into -2.
        MInput.MouseSensitivity = 0.5f;
        MInput.MouseInvertPitch = true;
        float pitch = MInput.mousePitch;
        EngineInput.MoveMouse(10, 4);
        Assert.Equal(yaw + 5, MInput.mouseYaw, 4);
        Assert.Equal(pitch - 2, MInput.mousePitch, 4);
        MInput.MouseInvertPitch = false;

        // The sensitivity is set after the stick moves, yet the read value of -0.5 × 2 = -1 shows
        // it applies when read. Untouched joystick 0 reads 0.
        EngineInput.MoveJoystick(1, 0.25f, -0.5f);
        MInput.JoystickSensitivity = 2;
        Assert.Equal(-1f, MInput.GetJoyY(1));
        Assert.Equal(0f, MInput.GetJoyX(0));
        MInput.MouseSensitivity = 1;
    }

    [Fact]
    public void InputSettingsGoThroughAConfigFile()
    {
        MConfigFile config = new MConfigFile();
        Assert.True(config.IsValid());
        Assert.True(MConfigFile.MainConfig.IsValid());
        // Loading binds the input settings to this config: Save writes 3, and reloading after
        // changing the value restores it.
        MInput.LoadInputConfig(config);
        MInput.MouseSensitivity = 3;
        MInput.SaveInputConfig();
        MInput.MouseSensitivity = 1;
        MInput.LoadInputConfig(config);
        Assert.Equal(3f, MInput.MouseSensitivity);
        MInput.MouseSensitivity = 1;
    }

    [Fact]
    public void ProfilerCountsFramesAndSumsMilliseconds()
    {
        int frames = MProfiler.GetNumFrames();
        StandInEngine.RunFrames(2);
        Assert.Equal(frames + 2, MProfiler.GetNumFrames());
        // The total adds physics, effects and game milliseconds: 2 + 3 + GameMS.
        MProfiler.PhysicsMS = 2;
        MProfiler.FXMS = 3;
        Assert.Equal(5 + MProfiler.GameMS, MProfiler.GetTotalMS(), 0.001);
        MProfiler.startMiniTimer();
        // A 20 ms sleep must read between 15 and 5000 ms, allowing for timer and scheduling slack.
        MHelpers.sleep(20);
        Assert.InRange(MProfiler.stopMiniTimer(), 15f, 5000f);
    }

    [Fact]
    public void PrecacherPurgesAndTakesTheLoadingWorld()
    {
        MWorld world = Engine.World();
        // Counts calls reaching the native purge, so one call adds exactly one.
        int purges = NativeMethods.s_cachePurges;
        MPrecacher.PurgeTotalCache();
        Assert.Equal(purges + 1, NativeMethods.s_cachePurges);
        MPrecacher.SetLoadingWorld(world);
        // The native loading world is the world's own pointer, and null clears it.
        Assert.True(NativeMethods.s_loadingWorld == world.m_world);
        MPrecacher.SetLoadingWorld(null);
        Assert.True(NativeMethods.s_loadingWorld == null);
    }

    static void PressGizmoKey(MWorld world)
    {
        // The key is held over a frame before MEditor.Update reads it, then released over another
        // frame, ready for the next press.
        EngineInput.Press(StandInEditor.GizmoModeControl);
        StandInEngine.RunFrames(1);
        MEditor.Update(world);
        EngineInput.Release(StandInEditor.GizmoModeControl);
        StandInEngine.RunFrames(1);
    }

    [Fact]
    public void EditorSelectsUnselectsAndStepsTheGizmoMode()
    {
        MWorld world = Engine.World();
        MActor a = StandInEngine.Spawn(world, "Mover", "a"), b = StandInEngine.Spawn(world, "Mover", "b");
        MEditor.Reset();
        MEditor.SelectActor(a);
        // With selection disabled, selecting b is ignored.
        MEditor.SelectionEnabled = false;
        MEditor.SelectActor(b);
        Assert.True(a.IsSelected);
        Assert.False(b.IsSelected);
        MEditor.SelectionEnabled = true;
        MEditor.SelectActor(b);
        // b was selected again, but once it is marked unselectable HandleSelections drops it and
        // keeps a.
        b.Selectable = false;
        MEditor.HandleSelections();
        Assert.True(a.IsSelected);
        Assert.False(b.IsSelected);
        MEditor.UnSelectAll();
        Assert.False(a.IsSelected);

        // Each gizmo key press steps Translate to Rotate, unless EGizmoUpdatable is false.
        Assert.Equal(MGizmoMode.Translate, MGizmo.CurrentMode);
        PressGizmoKey(world);
        Assert.Equal(MGizmoMode.Rotate, MGizmo.CurrentMode);
        MGizmo.EGizmoUpdatable = false;
        PressGizmoKey(world);
        Assert.Equal(MGizmoMode.Rotate, MGizmo.CurrentMode);
        MGizmo.EGizmoUpdatable = true;
        StandInEditor.GrabGizmo();
        Assert.True(MGizmo.EGizmoHasFocus);
        MGizmo.EGizmoKillFocus();
        Assert.False(MGizmo.EGizmoHasFocus);
        // A new gizmo starts in Translate; Reset also returns the shared CurrentMode to Translate.
        MGizmo gizmo = new MGizmo();
        Assert.Equal(MGizmoMode.Translate, gizmo.Mode);
        MEditor.Reset();
        Assert.Equal(MGizmoMode.Translate, MGizmo.CurrentMode);
    }

    [Fact]
    public void PrefabIsFoundByItsActorAndInExclusionLists()
    {
        MWorld world = Engine.World();
        MPrefab prefab = StandInEditor.PlacePrefab(world, "crate", new Vector(1, 2, 3));
        // The prefab's native pointer is read as an Actor, and GetFromActor maps it back to the
        // same wrapper.
        Actor* native = (Actor*)prefab.m_prefab;
        Assert.Same(prefab, MPrefab.GetFromActor(native));
        MActor light = StandInEngine.Spawn(world, "Mover", "light");
        // Excluding the prefab's native handle on another actor makes the prefab appear in that
        // actor's exclusion list.
        light.m_actor->AddExclusion(native->RefHandle);
        Assert.Same(prefab, light.GetExclusionListPrefabs().Cast<MPrefab>().Single());

        MMatrix m = new MMatrix();
        // Setting element 12 of the matrix to 7 yields Location.x of 7 once the transformation is
        // applied.
        m.m_matrix->m[12] = 7;
        prefab.SetTransformation(m);
        Assert.Equal(7f, prefab.Location.x);
        prefab.ForceOpacity(0.5f, 1f);
        Assert.True(prefab.IsSettingOpacity());
        // After Dispose, neither the actor lookup nor the exclusion list finds the prefab.
        prefab.Dispose();
        Assert.Null(MPrefab.GetFromActor(native));
        Assert.Empty(light.GetExclusionListPrefabs());
    }

    // The editor program's drop-down: a borderless form below the grid, open until closed
    class DropDown : IWindowsFormsEditorService, IServiceProvider
    {
        public Form Owner, Drop;
        /// <summary>
        /// Returns itself only for the editor service, which is the interface the editors ask for.
        /// </summary>
        public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
        public void CloseDropDown() { Drop.Hide(); }
        public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(Owner); }
        /// <summary>
        /// Blocks, pumping messages every 10 ms, until CloseDropDown hides the form, then disposes
        /// it. So an EditValue call using this service returns only after the drop-down has been
        /// closed. Timers on the UI thread keep firing during the loop.
        /// </summary>
        public void DropDownControl(Control control)
        {
            Drop = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual,
                Location = new Point(Owner.Left + 100, Owner.Top + 100), Size = control.Size };
            control.Dock = DockStyle.Fill;
            Drop.Controls.Add(control);
            Drop.Show(Owner);
            while (Drop.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Drop.Dispose();
        }
    }

    /// <summary>
    /// Depth-first search by label, returning the first match or null.
    /// </summary>
    static GridItem Find(GridItem item, string label)
    {
        if (item.Label == label)
            return item;
        foreach (GridItem child in item.GridItems)
            if (Find(child, label) != null)
                return Find(child, label);
        return null;
    }

    [Fact]
    public void SliderEditorChangesFluidEmitterRateInAPropertyGrid()
    {
        MNxFluidEmitterDesc desc = new MNxFluidEmitterDesc();
        desc.Rate = 100;
        using (Form form = new Form { Width = 400, Height = 300, Text = "Fluid emitter" })
        {
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = desc };
            form.Controls.Add(grid);
            form.Show();
            // DoEvents lets the grid build its items before they are searched; the root is reached
            // by walking up from the selected item.
            Application.DoEvents();
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem rate = Find(root, "Rate");
            DropDown service = new DropDown { Owner = form };
            float seen = 0;
            int step = 0;
            // The timer acts as the user while EditValue blocks. Its first tick drags the slider
            // to 500. The second stops the timer, reads desc.Rate, saves a screenshot as
            // slider-editor.png in the base directory, and closes the drop-down.
            Timer user = new Timer { Interval = 300 };
            user.Tick += (s, e) =>
            {
                Slider slider = (Slider)service.Drop.Controls[0];
                if (++step == 1)
                    slider.trackBar1.Value = 500;
                else
                {
                    user.Stop();
                    seen = desc.Rate;
                    grid.Refresh();
                    using (Bitmap shot = new Bitmap(form.Width, form.Height))
                    {
                        using (Graphics g = Graphics.FromImage(shot))
                            g.CopyFromScreen(form.Location, Point.Empty, shot.Size);
                        shot.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "slider-editor.png"));
                    }
                    service.CloseDropDown();
                }
            };
            user.Start();
            object result = new SliderEditor().EditValue((ITypeDescriptorContext)rate, service, desc.Rate);
            // seen is read while the drop-down is still open, so the 500 shows the rate was
            // written during the drag; the returned value is 500 too.
            Assert.Equal(500f, seen);
            Assert.Equal(500f, (float)result);
            // The timer has stopped, so nothing would close a drop-down. Both calls must return
            // without one, giving back 2000 and 7 unchanged.
            Assert.Equal(2000f, new SliderEditor().EditValue((ITypeDescriptorContext)rate, service, 2000f));
            grid.SelectedObject = new Effect();
            GridItem scaled = Find(grid.SelectedGridItem.Parent, "Scale");
            Assert.Equal(7f, new SliderEditor().EditValue((ITypeDescriptorContext)scaled, service, 7f));
        }
    }

    public class Effect
    {
        /// <summary>
        /// Scale is edited with SliderEditor over the range 0–50 with factor 10; File is edited
        /// with FileSaveEditor.
        /// </summary>
        [Editor(typeof(SliderEditor), typeof(UITypeEditor)), SliderRange(MinValue = 0, MaxValue = 50, Factor = 10)]
        public float Scale { get; set; }
        [Editor(typeof(FileSaveEditor), typeof(UITypeEditor))]
        public string File { get; set; }
    }

    [Fact]
    public void FileSaveEditorClosedWithoutSavingKeepsTheFile()
    {
        using (Form form = new Form())
        {
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = new Effect { File = "other.fef" } };
            form.Controls.Add(grid);
            form.Show();
            Application.DoEvents();
            GridItem file = Find(grid.SelectedGridItem.Parent, "File");
            DropDown service = new DropDown { Owner = form };
            Timer user = new Timer { Interval = 300 };
            // The timer closes the editor's drop-down after 300 ms without saving anything.
            user.Tick += (s, e) => { user.Stop(); service.CloseDropDown(); };
            user.Start();
            UITypeEditor editor = (UITypeEditor)file.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            // Closing without saving returns the original file name unchanged.
            Assert.Equal("other.fef", editor.EditValue((ITypeDescriptorContext)file, service, "other.fef"));
        }
    }
}
