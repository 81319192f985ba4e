/*
 * Drives the cut and join commands through the real window, as steps handed to Program.Run, then
 * checks the message box texts collected and the files left in the scratch folder. Cut fills both
 * fields and clicks the cut item, and Join clicks the join item. Each answer step closes the box
 * by setting its DialogResult, after which the program must end by itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class JobTests
{
	/// <summary>
	/// The first field is the piece length and the second the piece count: length 3 and count 2 on
	/// ten bytes give pieces of 3 and 3 and a remainder of 4.
	/// </summary>
	static void Cut(Form f, string length, string count)
	{
		Program.Field<TextBox>(f, "txtMessage").Text = length;
		Program.Field<TextBox>(f, "txtMessage2").Text = count;
		Program.Field<MenuItem>(f, "menuItem3").PerformClick();
	}

	static void Join(Form f)
	{
		Program.Field<MenuItem>(f, "menuItem4").PerformClick();
	}

	/// <summary>
	/// Ordinal order puts upper case first and '_' before 'a', so Sec_data.bin sorts ahead of
	/// Secator.exe, and both sort ahead of data.bin.
	/// </summary>
	static string[] Names(string dir)
	{
		return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
	}

	[Fact]
	public void CutPiecesAndRemainder()
	{
		string dir = Program.Folder("data.bin", "0123456789", "empty", "");
		List<string> boxes = Program.Run(
			f => Cut(f, "3", "2"),
			box => box.DialogResult = DialogResult.OK);
		Assert.Equal(new[] { "Разрезан 1 файл." }, boxes);
		Assert.Equal(new[] { "Sec_data.bin", "Secator.exe", "data.bin", "empty" }, Names(dir));
		string sec = Path.Combine(dir, "Sec_data.bin");
		// Pieces are numbered from 0, and the remainder takes the next number plus a trailing
		// underscore.
		Assert.Equal(new[] { "0_data.bin", "1_data.bin", "2_data.bin_" }, Names(sec));
		Assert.Equal("012", File.ReadAllText(Path.Combine(sec, "0_data.bin")));
		Assert.Equal("345", File.ReadAllText(Path.Combine(sec, "1_data.bin")));
		Assert.Equal("6789", File.ReadAllText(Path.Combine(sec, "2_data.bin_")));
		// A length of 0 cuts no piece: the whole file is the remainder.
		dir = Program.Folder("data.bin", "0123456789");
		Program.Run(f => Cut(f, "0", "5"), box => box.DialogResult = DialogResult.OK);
		Assert.Equal(new[] { "0_data.bin_" }, Names(Path.Combine(dir, "Sec_data.bin")));
	}

	[Fact]
	public void JoinInNumberOrder()
	{
		// Numbers compare as numbers, not text, so 2 comes before 10 and x reads ab then cd; the
		// joined name drops the remainder's trailing underscore.
		string dir = Program.Folder("2_x", "ab", "10_x_", "cd");
		List<string> boxes = Program.Run(
			Join,
			box => box.DialogResult = DialogResult.OK);
		Assert.Equal(new[] { "Склеенo 2 файлa." }, boxes);
		Assert.Equal("abcd", File.ReadAllText(Path.Combine(dir, "x")));
	}

	[Fact]
	public void NothingToCutOrJoin()
	{
		string dir = Program.Folder();
		Assert.Equal(new[] { " В директории не найдены файлы без расширения exe" },
			Program.Run(f => Cut(f, "3", "2"), box => box.DialogResult = DialogResult.OK));
		Assert.Equal(new[] { "Secator.exe" }, Names(dir));
		dir = Program.Folder("a.txt", "ab", "x_1", "cd");
		Assert.Equal(new[] { "в папке нет файлов с названиями в формате d_*, когда d-целое число " },
			Program.Run(Join, box => box.DialogResult = DialogResult.OK));
		Assert.Equal(new[] { "Secator.exe", "a.txt", "x_1" }, Names(dir));
	}

	[Fact]
	public void JoinStopsAtTwoPiecesOfOneNumber()
	{
		// Two pieces numbered 1 stop the join before any file is written.
		string dir = Program.Folder("1_a", "ab", "1_b", "cd");
		Assert.Equal(new[] { "В названиях файлов встречаются одинаковые номера" },
			Program.Run(Join, box => box.DialogResult = DialogResult.OK));
		Assert.Equal(new[] { "1_a", "1_b", "Secator.exe" }, Names(dir));
	}

	[Fact]
	public void InputErrorsRetryKeepsTheWindowCancelEndsTheProgram()
	{
		string dir = Program.Folder("data.bin", "0123456789");
		List<string> captions = new List<string>();
		// A non-digit, an empty field and a ten-digit number each raise an input error and cut
		// nothing; Retry keeps the window, while Cancel ends the program, as Run requires.
		List<string> boxes = Program.Run(
			f => Cut(f, "3a", "2"),
			box => { captions.Add(box.Text); box.DialogResult = DialogResult.Retry; },
			f => Cut(f, "3", ""),
			box => { captions.Add(box.Text); box.DialogResult = DialogResult.Retry; },
			f => Cut(f, "1234567890", "2"),
			box => { captions.Add(box.Text); box.DialogResult = DialogResult.Cancel; });
		Assert.Equal(new[] { "В поля надо вводить цифры!", "В поля надо вводить цифры!", "Максимальная цифра 999999999!" }, boxes);
		Assert.Equal(new[] { "Ошибка ввода", "Ошибка ввода", "Ошибка ввода" }, captions);
		Assert.Equal(new[] { "Secator.exe", "data.bin" }, Names(dir));
	}

	[Fact]
	public void PluralSuffix()
	{
		Program.Folder();
		// The suffix follows Russian number agreement: 1 and 21 take none, 2 to 4 and 22 take "a",
		// and teens such as 11 to 14 and 111 take "ов".
		var suffix = Program.Load().GetType("FileJoiner").GetMethod("GetPluralSuffix");
		foreach(int k in new[] { 1, 21, 101 })
			Assert.Equal("", suffix.Invoke(null, new object[] { k }));
		foreach(int k in new[] { 2, 3, 4, 22 })
			Assert.Equal("a", suffix.Invoke(null, new object[] { k }));
		foreach(int k in new[] { 0, 5, 11, 12, 14, 20, 111 })
			Assert.Equal("ов", suffix.Invoke(null, new object[] { k }));
	}
}
