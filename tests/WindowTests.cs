using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field, new object[] { new KeyEventArgs(key) });
	}

	[Fact]
	public void AboutThenBackThenExit()
	{
		bool hidden = false, back = false;
		Program.Folder();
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

	[Fact]
	public void InputErrorsRetryKeepsTheWindowCancelEndsTheProgram()
	{
		string dir = Program.Folder("data.bin", "0123456789");
		List<string> captions = new List<string>();
		List<string> boxes = Program.Run(
			f => Cut(f, "3a", "2"),
			box => { captions.Add(box.Text); box.DialogResult = DialogResult.Retry; },
			f => Cut(f, "3", ""),
			box => { captions.Add(box.Text); box.DialogResult = DialogResult.Retry; },
			f => Cut(f, "1234567890", "2"),
			box => { captions.Add(box.Text); box.DialogResult = DialogResult.Cancel; });
		Assert.Equal(new[] { "В поля надо вводить цифры!", "В поля надо вводить цифры!", "Максимальная цифра 999999999!" }, boxes);
		Assert.Equal(new[] { "Ошибка ввода", "Ошибка ввода", "Ошибка ввода" }, captions);
		Assert.Equal(new[] { "data.bin", "Secator.exe" }, Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n));
	}

	static void Cut(Form f, string length, string count)
	{
		Program.Field<TextBox>(f, "txtMessage").Text = length;
		Program.Field<TextBox>(f, "txtMessage2").Text = count;
		Program.Field<MenuItem>(f, "menuItem3").PerformClick();
	}

	[Fact]
	public void PluralSuffix()
	{
		Program.Folder();
		var suffix = Program.Load().GetType("FileJoiner").GetMethod("GetPluralSuffix");
		foreach(int k in new[] { 1, 21, 101 })
			Assert.Equal("", suffix.Invoke(null, new object[] { k }));
		foreach(int k in new[] { 2, 3, 4, 22 })
			Assert.Equal("a", suffix.Invoke(null, new object[] { k }));
		foreach(int k in new[] { 0, 5, 11, 12, 14, 20, 111 })
			Assert.Equal("ов", suffix.Invoke(null, new object[] { k }));
	}
}
