/*
 * Builds dialogs, controls and the console as a script would, then sends input through StandInGui
 * and checks which managed events fire. Controls are added to an MGUIDialog and become reachable
 * only once it is visible and enabled; each simulated click, selection or keystroke is routed back
 * to the control by its ID, or to a dialog-level handler when one is attached. Console lines go to
 * the LogicCore in LogicCore.s_logicCore, so the console fact swaps in a recording core and
 * restores the old one in a finally block.
 */
using System;
using System.Collections.Generic;
using ScriptingSystem;
using Xunit;

// The GUI and the console: dialogs and controls made as a script makes them, the events the
// stand-in engine raises going through Module1.SSystemGUIDialogEvent to MGUIDialog.OnEvent, and console
// commands going through Module1.SSystemProcess*ConsoleCommand to LogicCore.
[Collection("LogicCore")]
public class GuiTests
{
    /// <summary>
    /// Records every command it receives; local commands starting with "god" report handled and all
    /// others report not handled.
    /// </summary>
    class ConsoleCore : LogicCore
    {
        public readonly List<string> Local = new List<string>(), Remote = new List<string>();
        public override bool ProcessLocalConsoleCommand(string command) { Local.Add(command); return command.StartsWith("god"); }
        public override void ProcessConsoleCommand(MNetworkClient client, string command) { Remote.Add(command); }
    }

    /// <summary>
    /// Adds the controls before MakeVisible, so the dialog is already taking input when it is
    /// returned.
    /// </summary>
    static MGUIDialog Shown(params MGUIControl[] controls)
    {
        var dialog = new MGUIDialog();
        foreach (var c in controls) dialog.Controls.Add(c);
        dialog.MakeVisible();
        return dialog;
    }

    [Fact]
    public void Dialog_ControlsGetTheirEvents()
    {
        var button = new MGUIButton(1, "OK", 10, 10, 80, 20);
        var check = new MGUICheckBox(2, "Sound", 10, 40, 80, 20);
        var radioA = new MGUIRadioButton(3, "A", 10, 70, 80, 20);
        var radioB = new MGUIRadioButton(4, "B", 10, 90, 80, 20);
        var combo = new MGUIComboBox(5, 10, 120, 80, 20);
        var slider = new MGUISlider(6, 10, 150, 80, 20);
        var edit = new MGUIEditBox(7, 10, 180, 80, 20);
        var list = new MGUIListBox(8, 10, 210, 80, 60);
        var dialog = Shown(button, check, radioA, radioB, combo, slider, edit, list);
        var seen = new List<string>();
        button.OnClick += c => seen.Add("click" + c.ControlID);
        check.OnCheckedChanged += c => seen.Add("check" + ((MGUICheckBox)c).Checked);
        // Subscribing through the MGUICheckBox base type shows that a radio button raises the
        // check box's change event.
        MGUICheckBox asCheck = radioB;
        asCheck.OnCheckedChanged += c => seen.Add("radio" + c.ControlID);
        combo.OnSelectionChanged += c => seen.Add("combo" + ((MGUIComboBox)c).SelectedIndex);
        slider.OnValueChanged += c => seen.Add("slider" + ((MGUISlider)c).Value);
        edit.OnTextChanged += c => seen.Add("changed");
        edit.OnEnteredString += c => seen.Add("entered");
        list.OnSelectionChanged += c => seen.Add("list" + ((MGUIListBox)c).SelectedIndex);
        list.OnItemDBClicked += c => seen.Add("dbl");
        combo.Items.AddRange(new[] { "low", "high" });
        list.Items.AddRange(new[] { "a", "b", "c" });

        Assert.True(StandInGui.Click(button));
        Assert.True(StandInGui.Click(check));
        Assert.True(StandInGui.Click(radioB));
        Assert.True(StandInGui.Select(combo, 1));
        Assert.True(StandInGui.Slide(slider, 70));
        Assert.True(StandInGui.TypeText(edit, "hello", true));
        Assert.True(StandInGui.Select(list, 2));
        // A double click on item 0 first changes the selection, so "list0" is logged before "dbl".
        Assert.True(StandInGui.DoubleClick(list, 0));
        // DoClick raises OnClick directly, without going through StandInGui, and adds the second
        // "click1".
        button.DoClick();
        Assert.Equal(new[] { "click1", "checkTrue", "radio4", "combo1", "slider70", "changed", "entered", "list2", "list0", "dbl", "click1" }, seen);
        Assert.Equal(8, dialog.Controls.Count);
        Assert.Same(slider, dialog.GetControl(6));
    }

    [Fact]
    public void Dialog_LevelHandler_TakesEventsUntilRemoved()
    {
        var button = new MGUIButton(11, "Go", 0, 0, 50, 20);
        var dialog = Shown(button);
        int controlClicks = 0;
        var events = new List<string>();
        button.OnClick += c => controlClicks++;
        // The event code is formatted in hex, and the last part checks that the handler receives
        // the same control object.
        SSystem_DialogEvent handler = (e, id, c) => events.Add(e.ToString("x") + ":" + id + ":" + (c == button));
        dialog.DialogEvent += handler;
        StandInGui.Click(button);
        Assert.Equal(new[] { "101:11:True" }, events);
        // While a dialog-level handler is attached it takes the event, and the button's own
        // OnClick does not fire.
        Assert.Equal(0, controlClicks);
        dialog.DialogEvent -= handler;
        StandInGui.Click(button);
        Assert.Single(events);
        Assert.Equal(1, controlClicks);
    }

    [Fact]
    public void Input_OnlyReachesVisibleEnabledDialogs()
    {
        var button = new MGUIButton(21, "x", 0, 0, 10, 10);
        var dialog = new MGUIDialog();
        dialog.Controls.Add(button);
        // A dialog that was never made visible rejects input, as does one that is disabled.
        Assert.False(StandInGui.Click(button));
        dialog.MakeVisible();
        dialog.Enabled = false;
        Assert.False(StandInGui.Click(button));
        dialog.Enabled = true;
        Assert.True(StandInGui.Click(button));
        dialog.MakeHidden();
        Assert.False(dialog.Visible);
        dialog.MakeVisible();
        dialog.Dispose();
        // Dispose removes the dialog from the static MGUIDialogs list, so its controls stop
        // receiving input.
        Assert.False(MGUIDialog.MGUIDialogs.Contains(dialog));
        Assert.False(StandInGui.Click(button));
    }

    [Fact]
    public void TabPages_EnumerateThemselvesAndTheirControls()
    {
        var tabs = new MGUITabPages(22, 0, 0, 100, 100);
        var a = new MGUIButton(23, "a", 0, 0, 10, 10);
        var b = new MGUIButton(24, "b", 0, 0, 10, 10);
        Shown(tabs);
        tabs.AddControlToTabPage(0, a);
        tabs.AddControlToTabPage(1, b);
        StandInGui.SelectTab(tabs, 1);
        var seen = new List<object>();
        foreach (MGUITabPage page in tabs.TabPages)
        {
            seen.Add(tabs.IsSelected(page.Tab));
            foreach (MGUIControl c in page.Controls) seen.Add(c);
        }
        // Page 0 is not selected after SelectTab(1), and each page lists only the control added to
        // it.
        Assert.Equal(new object[] { false, a, true, b }, seen);
    }

    [Fact]
    public void RadioButtons_UncheckTheirGroupOnTabPages()
    {
        var tabs = new MGUITabPages(31, 0, 0, 100, 100);
        var bilinear = new MGUIRadioButton(32, "bilinear", 0, 0, 10, 10) { ButtonGroup = 9 };
        var trilinear = new MGUIRadioButton(33, "trilinear", 0, 0, 10, 10) { ButtonGroup = 9 };
        Shown(tabs);
        tabs.AddControlToTabPage(0, bilinear);
        tabs.AddControlToTabPage(1, trilinear);
        bilinear.Checked = true;
        // Both buttons share group 9, so checking trilinear unchecks bilinear even though they are
        // on different tab pages.
        trilinear.Checked = true;
        Assert.False(bilinear.Checked);
        Assert.True(trilinear.Checked);
    }

    [Fact]
    public void ItemLists_AddSelectRemoveAndEnumerate()
    {
        var combo = new MGUIComboBox(51, 0, 0, 10, 10);
        var list = new MGUIListBox(52, 0, 0, 10, 10);
        Shown(combo, list);
        Assert.Equal(-1, combo.SelectedIndex);
        combo.Items.Add("one", 100);
        combo.Items.Add("two", 200);
        // The first item added to an empty combo becomes selected, moving SelectedIndex from -1 to
        // 0.
        Assert.Equal(0, combo.SelectedIndex);
        combo.SetSelectedByData(200);
        Assert.Equal(200, combo.SelectedItemData);
        combo.RemoveItem(1);
        // Removing the selected item at index 1 moves the selection back to index 0.
        Assert.Equal(0, combo.SelectedIndex);
        Assert.Equal(new[] { "one" }, new List<object>(Enum(combo.Items.GetEnumerator())));
        list.Items.AddRange(new[] { "a", "b", "c" });
        list.Style = 1;
        list.SelectedIndex = 0;
        list.SelectedIndex = 2;
        Assert.Equal(0, list.SelectedItemData);
        list.RemoveAllItems();
        // Clearing the list resets the selection to -1.
        Assert.Equal(-1, list.SelectedIndex);
        Assert.Equal(0, list.Items.Count);
    }

    /// <summary>
    /// Turns a bare non-generic enumerator into a sequence so the items can be compared with
    /// Assert.Equal.
    /// </summary>
    static IEnumerable<object> Enum(System.Collections.IEnumerator e) { while (e.MoveNext()) yield return e.Current; }

    [Fact]
    public void NumericEdit_StepsByItsUnitScale()
    {
        var number = new MGUINumericEdit(61, "Count", 0, 0, 100, 20);
        var real = new MGUINumericEditFloat(62, "Scale", 0, 30, 100, 20);
        Shown(number, real);
        number.UnitScale = 5;
        StandInGui.Click(number.control_UpButton);
        // Both fields start at 0, so one up step of 5 gives 5 and one down step of 0.5 gives -0.5.
        Assert.Equal(5, number.Value);
        real.UnitScale = 0.5f;
        StandInGui.Click(real.control_DownButton);
        Assert.Equal(-0.5f, real.Value);
    }

    [Fact]
    public void Dialog_Properties()
    {
        var dialog = new MGUIDialog();
        dialog.UserData = 7;
        dialog.CaptionHeight = 24;
        dialog.Minimized = true;
        // Minimized is ignored until EnableMinimize is set.
        Assert.False(dialog.Minimized);
        dialog.EnableMinimize = true;
        dialog.Minimized = true;
        Assert.True(dialog.Minimized);
        Assert.True(dialog.Enabled);
        Assert.Equal(7, dialog.UserData);
        Assert.Equal(24, dialog.CaptionHeight);
        var button = new MGUIButton(71, "b", 0, 0, 1, 1);
        dialog.Controls.Add(button);
        Assert.True(dialog.Controls.Contains(button));
        var other = new MGUIButton(72, "o", 0, 0, 1, 1);
        // Assigning through the indexer replaces the control in place, so the count stays 1 and
        // the old button is gone.
        dialog.Controls[0] = other;
        Assert.Equal(1, dialog.Controls.Count);
        Assert.Same(other, dialog.Controls[0]);
        Assert.False(dialog.Controls.Contains(button));
        dialog.Controls[0] = button;
        dialog.Controls.Remove(button);
        Assert.Equal(0, dialog.Controls.Count);
        // After removal GetControl no longer finds ID 71.
        Assert.Null(dialog.GetControl(71));
    }

    [Fact]
    public void Console_ShowHideAndCommandsThroughLogicCore()
    {
        var saved = LogicCore.s_logicCore;
        var core = new ConsoleCore();
        LogicCore.s_logicCore = core;
        try
        {
            MGUIConsole.Hide();
            // A hidden console drops typed lines and reports false.
            Assert.False(StandInGui.TypeConsoleLine("ignored"));
            MGUIConsole.Show();
            Assert.True(MGUIConsole.IsConsoleOn());
            // The return value comes from ProcessLocalConsoleCommand, so "god 1" is true and "fly"
            // is false, yet both are recorded.
            Assert.True(StandInGui.TypeConsoleLine("god 1"));
            Assert.False(StandInGui.TypeConsoleLine("fly"));
            StandInGui.ClientConsoleCommand(new IntPtr(0x1000), "kick 2");
            Assert.Equal(new[] { "god 1", "fly" }, core.Local);
            Assert.Equal(new[] { "kick 2" }, core.Remote);
            MGUIConsole.ClearHistory();
            Assert.Empty(StandInGui.ConsoleHistory);
            MGUIConsole.AllowConsoleToggling = false;
            // With toggling disabled the console key is refused and the console stays on.
            Assert.False(StandInGui.PressConsoleKey());
            Assert.True(MGUIConsole.IsConsoleOn());
            MGUIConsole.AllowConsoleToggling = true;
            Assert.True(StandInGui.PressConsoleKey());
            Assert.False(MGUIConsole.IsConsoleOn());
            StandInGui.PressChatKey(true);
            Assert.True(MGUIConsole.IsChatLineOn() && MGUIConsole.IsTeamChat());
            StandInGui.ReceiveTeamChat(1, "red: go");
            StandInGui.ReceiveTeamChat(2, "blue: wait");
            // Adjusting for team 1 moves its waiting message into the history;
            // ClearWaitingTeamChat drops team 2's before its turn, so only "red: go" remains.
            MGUIConsole.ReAdjustTeamMessages(1);
            MGUIConsole.ClearWaitingTeamChat();
            MGUIConsole.ReAdjustTeamMessages(2);
            Assert.Equal(new[] { "red: go" }, StandInGui.ConsoleHistory);
            MGUIConsole.RecentLines = 3;
            Assert.Equal(3, MGUIConsole.RecentLines);
        }
        finally
        {
            // Hiding and clearing here keeps the console state from reaching later facts, which
            // share the static MGUIConsole.
            MGUIConsole.Hide();
            MGUIConsole.ClearHistory();
            LogicCore.s_logicCore = saved;
        }
    }
}
