/*
 * Checks field navigation by arrow keys and the about view through the real window; flags set
 * inside steps are asserted after Run returns.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class WindowTests
{
	[Fact]
	public void DownAndUpMoveBetweenTheFields()
	{
		bool down = false, up = false;
		Program.Folder();
		Program.Run(
			f => Key(Program.Field<TextBox>(f, "txtMessage"), Keys.Down),
			f => { down = Program.Field<TextBox>(f, "txtMessage2").Focused; Key(Program.Field<TextBox>(f, "txtMessage2"), Keys.Up); },
			f => { up = Program.Field<TextBox>(f, "txtMessage").Focused; Program.Field<MenuItem>(f, "menuItem1").PerformClick(); });
		Assert.True(down);
		Assert.True(up);
	}

	static void Key(Control field, Keys key)
	{
		// Invokes the protected OnKeyUp by reflection, raising the field's KeyUp handlers as if
		// the key were released.
		typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field, new object[] { new KeyEventArgs(key) });
	}

	[Fact]
	public void AboutThenBackThenExit()
	{
		bool hidden = false, back = false;
		Program.Folder();
		// The fifth item relabels the first item Назад, hides the fields and disables the second
		// item; clicking back restores Выход, and clicking again exits.
		Program.Run(
			f => Program.Field<MenuItem>(f, "menuItem5").PerformClick(),
			f => hidden = Program.Field<MenuItem>(f, "menuItem1").Text == "Назад"
				&& !Program.Field<TextBox>(f, "txtMessage").Visible && !Program.Field<Label>(f, "label2").Visible
				&& !Program.Field<MenuItem>(f, "menuItem2").Enabled,
			f => Program.Field<MenuItem>(f, "menuItem1").PerformClick(),
			f => back = Program.Field<MenuItem>(f, "menuItem1").Text == "Выход"
				&& Program.Field<TextBox>(f, "txtMessage2").Visible && Program.Field<MenuItem>(f, "menuItem2").Enabled,
			f => Program.Field<MenuItem>(f, "menuItem1").PerformClick());
		Assert.True(hidden);
		Assert.True(back);
	}
}
