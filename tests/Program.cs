using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as a user does: Main of a copy of Secator.exe that lies in a scratch folder, since
/// the program cuts and joins whatever lies beside its exe.
/// </summary>
public static class Program
{
	static readonly string dir = Path.Combine(Path.GetTempPath(), "Secator_" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The scratch folder, made anew with a copy of Secator.exe and the given files, as name and text
	/// pairs. Mono loads an assembly once, whatever other path it is loaded from later, so every test
	/// uses this one folder.
	/// </summary>
	public static string Folder(params string[] files)
	{
		if(Directory.Exists(dir)) Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Secator.exe"), Path.Combine(dir, "Secator.exe"));
		for(int i = 0; i < files.Length; i += 2)
			File.WriteAllText(Path.Combine(dir, files[i]), files[i+1]);
		return dir;
	}

	public static Assembly Load()
	{
		return Assembly.LoadFrom(Path.Combine(dir, "Secator.exe"));
	}

	public static T Field<T>(Form form, string name)
	{
		return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	/// <summary>
	/// Runs Main of the copy in the folder, on a thread of its own. Each tick of a timer hands the next
	/// step the window on top, the main form or a message box; a step that opens a box is handed on with
	/// BeginInvoke, so that the timer ticks again inside the box. Fails unless the program ends by itself
	/// after its last step; returns the texts of the boxes that the steps were handed.
	/// </summary>
	public static List<string> Run(params Action<Form>[] steps)
	{
		MethodInfo main = Load().GetType("Form1").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		List<string> boxes = new List<string>();
		Exception fault = null;
		int next = 0;
		Thread thread = new Thread(delegate()
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				FormCollection forms = Application.OpenForms;
				if(forms.Count == 0 || next == steps.Length || fault != null) return;
				Action<Form> step = steps[next++];
				Form top = forms[forms.Count-1];
				if(top != forms[0]) boxes.Add(Field<string>(top, "msgbox_text"));
				forms[0].BeginInvoke((MethodInvoker)delegate
				{
					try { step(top); }
					catch(Exception e) { fault = e; }
				});
			};
			timer.Start();
			try { main.Invoke(null, null); }
			catch(Exception e) { fault = e; }
			timer.Dispose();
		});
		// A program that does not end is left running in the background, so that the test fails and the
		// others go on.
		thread.IsBackground = true;
		thread.Start();
		bool ended = thread.Join(10000);
		if(fault != null) throw new Exception("The program or a step failed", fault);
		Assert.True(ended, "The program did not end");
		Assert.Equal(steps.Length, next);
		return boxes;
	}
}
