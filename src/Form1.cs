/*
 * A Windows Forms tool that cuts every file in the folder of the running executable into pieces of
 * fixed size, and joins numbered pieces back into one file. The form reads a piece length and a
 * piece count from two text boxes and checks them with pars before passing them to FileSplitter.
 * FileSplitter writes each file's pieces into a "Sec_" subfolder beside it. FileJoiner picks files
 * in the executable's folder whose names start with a number and an underscore, orders them by
 * that number, concatenates their bytes through FileIO and writes the result. Both operations
 * report a message and then request application exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

public class Form1 : System.Windows.Forms.Form
{
	private System.Windows.Forms.MainMenu mainMenu1;
	private System.Windows.Forms.PictureBox pictureBox1;
	private System.Windows.Forms.MenuItem menuItem1;
	private System.Windows.Forms.MenuItem menuItem2;
	private System.Windows.Forms.MenuItem menuItem3;
	private System.Windows.Forms.MenuItem menuItem4;
	private System.Windows.Forms.MenuItem menuItem5;
	private System.Windows.Forms.TextBox txtMessage;
	private System.Windows.Forms.TextBox txtMessage2;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	public Form1()
	{
		InitializeComponent();
	}
	
	private void InitializeComponent()
	{
		//основное меню
		this.mainMenu1 = new System.Windows.Forms.MainMenu();
		this.menuItem1 = new System.Windows.Forms.MenuItem();
		this.menuItem2 = new System.Windows.Forms.MenuItem();
		this.menuItem3 = new System.Windows.Forms.MenuItem();
		this.menuItem4 = new System.Windows.Forms.MenuItem();
		this.menuItem5 = new System.Windows.Forms.MenuItem();
		this.txtMessage = new System.Windows.Forms.TextBox(); 
		this.txtMessage2 = new System.Windows.Forms.TextBox(); 
		this.label1 = new System.Windows.Forms.Label(); 
		this.label2 = new System.Windows.Forms.Label(); 
		//// Добавления пунктов в главное меню
		this.mainMenu1.MenuItems.Add(this.menuItem1);
		this.mainMenu1.MenuItems.Add(this.menuItem2);
		/// Доавляем в подменю split
		this.menuItem2.MenuItems.Add(this.menuItem3);
		this.menuItem2.MenuItems.Add(this.menuItem4);
		this.menuItem2.MenuItems.Add(this.menuItem5);
		// Параметры пунктов меню
		this.menuItem1.Text = "Выход";
		this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
		//// параметры sup.menu
		this.menuItem2.Text = "Меню";
		// параметры sup.menu
		this.menuItem3.Text = "Отрезать!";
		this.menuItem4.Text = "Склеить";
		this.menuItem5.Text = "О программе";
		this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
		this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
		this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
		this.txtMessage.Location = new Point(17,41);
		this.txtMessage2.Location = new Point(17,91);
		this.txtMessage.Size = new Size(107, 21);
		this.txtMessage2.Size = new Size(107, 21);
		this.label1.Font = new Font("Tahoma", 8, FontStyle.Bold);
		this.label1.Location = new Point(17,21);
		this.label1.Size = new Size(150,20);
		this.label1.Text = "Длина отрезка(байт):";
		this.label2.Font = new Font("Tahoma", 8, FontStyle.Bold);
		this.label2.Location = new Point(17,71);
		this.label2.Size = new Size(150,20);
		this.label2.Text = "Количество отрезков:";
		this.BackColor = Color.Azure;
		this.ClientSize = new System.Drawing.Size(240, 268);	//size окна
		//// Добавление компонентов на форму
		this.Controls.Add(this.txtMessage);
		this.Controls.Add(this.txtMessage2);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.label2);
		
		this.Menu = this.mainMenu1;	/// Меню в форму
		this.Text = "Secator";	// имя формы
		//// начало событий
		this.txtMessage.KeyUp += new KeyEventHandler(OnKeyUp);
		this.txtMessage.Focus();
		this.txtMessage2.KeyUp += new KeyEventHandler(OnKeyUp2);
		this.txtMessage.Focus();
	}
	/// <summary>
	/// The caption reads "Назад" only while the about screen set up by about() is showing. In that
	/// case the input controls come back and the picture box and its bitmap are disposed. Otherwise
	/// the item exits.
	/// </summary>
	private void menuItem1_Click(object sender, System.EventArgs e)
	{
		if(menuItem1.Text == "Назад")
		{
			menuItem1.Text = "Выход";
			// The chained assignment sets all four Visible properties and menuItem2.Enabled to
			// true.
			txtMessage.Visible = 
			txtMessage2.Visible = 
			label2.Visible = 
			label1.Visible =
			menuItem2.Enabled = true;
			pictureBox1.Visible = false;
			pictureBox1.Image.Dispose();
			pictureBox1.Dispose();
		txtMessage.Focus();
		}
		else
			Application.Exit();
	}
	/// <summary>
	/// dia keeps its default value when the input is valid, so only Cancel in a warning box closes
	/// the form; Retry just returns to the input fields.
	/// </summary>
	private void menuItem3_Click(object sender, System.EventArgs e)
	{
		DialogResult dia = new DialogResult();
		int d1 = pars(txtMessage.Text);
		int d2 = pars(txtMessage2.Text);
		if(d1 == -9 || d2 == -9)
			dia = MessageBox.Show("Максимальная цифра 999999999!",
				"Ошибка ввода", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1);
		else if(d1 == -1 || d2 == -1)
			dia = MessageBox.Show("В поля надо вводить цифры!",
				"Ошибка ввода", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1);
		else new FileSplitter(d1,d2);
		if(dia == DialogResult.Cancel)
			Close();
	}
	private void menuItem4_Click(object sender, System.EventArgs e)
	{
		FileJoiner.Join();
	}
	private void menuItem5_Click(object sender, System.EventArgs e)
	{
		about();
	}
	// обработкасобытия при нажатии клавиш
	private void OnKeyUp(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Down) this.txtMessage2.Focus();
	}
	private void OnKeyUp2(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Up) this.txtMessage.Focus();
	}
	/// <summary>
	/// Disabling "Меню" means about cannot run again until "Назад" restores the form, so only one
	/// picture box exists at a time.
	/// </summary>
	private void about()
	{
		txtMessage.Visible = 
		txtMessage2.Visible =
		label2.Visible = 
		label1.Visible =
		menuItem2.Enabled = false;
		menuItem1.Text = "Назад";
		pictureBox1 = new PictureBox();
		this.Controls.Add(pictureBox1);
		pictureBox1.Location=new Point(0,0);// нарисовать место
		Bitmap ima = new Bitmap(240, 270); // изображ. для окна
		Graphics gra = Graphics.FromImage(ima); // рисовать в изобр.
		pictureBox1.Image = ima; // отображать рисунок в окне
		pictureBox1.ClientSize = new System.Drawing.Size(240, 270);
		gra.FillRectangle(new SolidBrush(Color.White), 0,0, 240, 270);
		
        gra.DrawString("Иван Петров\nivan.petrov@example.com", new Font("Tahoma", 10, FontStyle.Regular),
            new SolidBrush(Color.Black),100,100);
		gra.DrawString("Secator\n      v. 2.0.0", new Font("Tahoma", 10, FontStyle.Regular),
            new SolidBrush(Color.Black),10,10);
		gra.Dispose();
	}
	/// <summary>
	/// Accepts only non-empty strings made of the characters '0' to '9'. For example, "12a" stops
	/// at i = 2, not 3, and gives -1; "" gives -1; "1234567890" gives -9. Nine digits always fit in
	/// an int, so Parse cannot overflow here.
	/// </summary>
	private int pars(string vs)// -1 это символ  -9 это число разрядность числа
	{
		char [] ch = vs.ToCharArray();
		int i = 0;
		while (i < ch.Length && ch[i] > '/' && ch[i] < ':') i++;
		if(i != ch.Length || ch.Length <= 0)
			return -1;
		else if(ch.Length > 9)
			return -9;
		int j = 0;
		try
		{
			j = int.Parse(vs);
		}
		catch(FormatException){}  
		return j;
	}
	static void Main()
	{
		Form1 form = new Form1();
		form.ShowDialog();
	}
}
public class FileSplitter
{
	public FileSplitter(int i1, int i2)
	{
		Split(i1,i2);
	}
	/// <summary>
	/// Skips names ending in ".exe" and empty files, and reads each remaining file whole into
	/// memory.
	/// </summary>
	private void Split(int q1, int q2)
	{
		string s1 = System.Reflection.Assembly.GetExecutingAssembly().Location;
        s1 = s1.Substring(0, s1.LastIndexOf(Path.DirectorySeparatorChar)); /// <путь к папке с exe>
		DirectoryInfo dir = new DirectoryInfo(s1); // получили в папке
		FileInfo [] fl = dir.GetFiles("*.*"); // выбрали все файлы
		if(fl.Length == 0)
		{
			mess();
			return;
		}
		int a = 0;
		foreach(FileInfo file in fl)	// обрабатваем файл за файлом
		{
			if(file.Name.EndsWith(".exe") || file.Length == 0) continue;
			a = a+1;
			string path = s1+Path.DirectorySeparatorChar+file.Name;
			FileStream fs = File.OpenRead(path);
			byte [] ins = new byte[file.Length];
			fs.Read(ins, 0, (int)(file.Length));
			fs.Close();	
			// Any old Sec_ folder is deleted recursively first, so pieces from an earlier split
			// with other sizes do not stay mixed in.
			string path2 = s1+Path.DirectorySeparatorChar+"Sec_"+file.Name;
			DirectoryInfo dir2 = new DirectoryInfo(path2);
			if(dir2.Exists)
				Directory.Delete(path2, true);
			dir2.Create();

			int i1 = 0, j;
			// The strict < cuts a piece only while more than q1 bytes remain, so the remainder is
			// never empty. With 10 bytes and q1 = 3, pieces start at 0, 3 and 6, and 1 byte is
			// left. With q2 = 2 only two pieces are cut, and 4 bytes are left. With q1 = 0 no piece
			// is cut, and the whole file is the remainder.
			for(j = 0; q1 > 0 && j < ins.Length-q1 && i1 < q2;)// цикл разреза файла
			{
				// The piece takes the current index, then i1 advances, so pieces are named 0_name,
				// 1_name and so on.
				string path3 = path2+Path.DirectorySeparatorChar+ i1++ + "_" + file.Name;
				FileStream fw = File.OpenWrite(path3);
				fw.Write(ins, j, q1);
				fw.Close();
				j += q1;
			}
			// запись остатка
			FileStream fw2 = File.OpenWrite(path2+Path.DirectorySeparatorChar+ i1++ + "_" + file.Name + "_");
			fw2.Write(ins, j, ins.Length-j);
			fw2.Flush();
			fw2.Close();
		}
		//вывод
		if(a == 0) mess();
		else
		{
			// An empty suffix means singular, which also selects "Разрезан " over "Разрезано ".
			string q = FileJoiner.GetPluralSuffix(a);
            MessageBox.Show("Разрезан"+((q == "")?" ":"o ")+a+" файл"+q+".");
        }
		exit();
	}
	private void mess()
	{
		MessageBox.Show(" В директории не найдены файлы без расширения exe", " Ошибка доступа ", 
			MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		exit();
	}
	private void exit ()
	{
     	Application.Exit();
	}
}
public class FileJoiner
{
	public static void Join()
	{
		string s1 = System.Reflection.Assembly.GetExecutingAssembly().Location;
        string path;
		path = s1.Substring(0, s1.LastIndexOf(Path.DirectorySeparatorChar));// путь к папке
		string [] fl = Directory.GetFiles(path,"*"), aS = new string [fl.Length];		// все файлы + файлы склейщики
		int [] ar = new int [fl.Length];
		int i, k = -1, l = -1, n1 = 0,
			iv, nameStart = path.Length+1, j;
		// Takes the text between the folder separator and the first underscore after it, and keeps
		// the path only if that text parses to a non-negative int. aS and ar hold the path and its
		// number at the same index.
		for( ;(k = k+1) < fl.Length ;)// парсим
		{
			string s =  fl[k];
			if((j = s.IndexOf("_", nameStart)) < 0) continue;
			string sp = s.Substring(nameStart, j-nameStart);
			if((i = pars(sp)) < 0) continue;
			ar[n1] = i;
			aS[n1++] = s;
		}
		//вырезка неразрезанных
		int [] numbers = new int [n1];
		for(j = 0; j < n1; j++)
			numbers[j] = ar[j];
		ar = numbers;
		// Вывод об ошибке
		if(n1 == 0)
		{
			MessageBox.Show(@"в папке нет файлов с названиями в формате d_*, когда d-целое число ");
			Application.Exit();
			return;
		}
		ar = Sorts(ar); // сорт.массива с парс.числами+ провер на повтор файлов 2
		if(ar == null)
		{
			Application.Exit();
			return;
		}
		k = l = -1;
		int n2 = 0;
		// Sorts has rejected duplicates, so each sorted number matches exactly one path, and the
		// first n1 slots of fl are refilled in ascending order.
		for(;(k = k + 1) < n1;)// на кол-во файлов
		{
			iv = ar[k];
			l = -1;
			for(;(l = l + 1) < n1;)
			{
				if(numbers[l] == iv)
					fl[n2++] = aS[l];
			}
		}
		k = l = 0;
		for(;l < n1;)// опр размер файла
		{
			k += FileIO.lenFile(fl[l++]);
		}
		byte [] all = new byte[k];
		// 3 запись 
		k = l = i = 0;
		for(;l < n1;)
		{
			byte [] ins = FileIO.ReadBytes(fl[l++]);
			// k advances by the previous file's length before each copy. With lengths 3 and 5, the
			// copies land at offsets 0 and 3.
			Array.Copy(ins, 0, all, k = k + i, i = FileIO.lenFile(fl[l-1]));
		}
			//4 конечный файл и его название в сообщении
		string fs = path +Path.DirectorySeparatorChar+ fl[0].Substring((fl[0]).IndexOf("_", nameStart)+1);
		FileIO.write(fs, all);
		string sq = GetPluralSuffix(n1);
        MessageBox.Show("Склеен"+((sq == "")?" ":"o ")+n1+" файл"+sq+".");
		Application.Exit();
	}
	/// <summary>
	/// The loop stops once (k - m) % 10 == 0, and the next line turns i2 into m, the last digit of
	/// k. k = 12 passes the first test and gives "ов"; k = 22 gives "a"; k = 21 gives ""; k = 0
	/// gives "ов".
	/// </summary>
	public static string GetPluralSuffix(int k)//окончание
	{
		int i2 = 0, i3 = 1;
		for(;i3 != 0;i3 = (k+i2--)%10); // последняя цифра числа
		i2 = -i2-1;
		string s;
		if((k-i2-10)%100 == 0) s = "ов";
		else if((k-i2)%10 == 0)
		{
			if(i2 == 1) s ="";
			else if(i2 > 1 && i2 < 5) s = "a";
			else s = "ов";
		}
		else s = "ов";
		return s;
	}
	private static int pars(string vs)// парс.строки
	{
		try
		{
			return int.Parse(vs);       // вывод числа
		}
		catch(FormatException){return -1;}
		catch(OverflowException){return -1;}
	}
	/// <summary>
	/// Sorts ascending by chasing a smaller value until none is left, appending it and removing it.
	/// [3,1,2] gives 1, then 2, then 3. A duplicate is found at the latest once its value becomes
	/// the minimum.
	/// </summary>
	private static int [] Sorts(int [] ar)
	{
		int [] ar2 = new int [ar.Length];
		int x, i3 = 0, j = x = 0;
		for(;ar.Length > 0;)
		{
			x = ar[j];
			int f = -1;
			for(;(f = f + 1) < ar.Length;) // сравнение со всеми числами
			{
				if(x == ar[f] && j != f)
				{
					errs();
					return null;
				}
				if (x > ar[f]) break;
			}
			if(f == ar.Length)
			{
				ar2[i3++] = x;
				int [] ar3 = new int [ar.Length-1];
				Array.Copy(ar, 0, ar3, 0, j);
				if(j+1 < ar.Length)
					Array.Copy(ar, j+1, ar3, j, ar3.Length-j);
				ar = ar3;
				j = 0;
			}
			else j = f;
		}
		return ar2;
	}
	private static void errs()
	{
		MessageBox.Show("В названиях файлов встречаются одинаковые номера");
		Application.Exit();
	}
}
public class FileIO
{
	/// <summary>
	/// Lists the file's folder using the name as the search pattern and takes the length of the
	/// first match as an int.
	/// </summary>
	public static int lenFile(string path)// длина файла по пути path
	{
		int po = path.LastIndexOf(Path.DirectorySeparatorChar);
		return (int)(new DirectoryInfo(path.Substring(0,po))).GetFiles(path.Substring(po+1))[0].Length;
    }
	
	public static byte [] ReadBytes(string path)  // чтение по пути path
	{
		int p = lenFile(path);
	
		FileStream i = File.OpenRead(path);
		byte [] m = new byte[p];
		i.Read(m, 0, p);
		i.Close();
		return m;
    }
	
	/// <summary>
	/// The old file is deleted first, because OpenWrite does not truncate and would keep the tail
	/// of a longer earlier file.
	/// </summary>
	public static void write(string path, byte [] ins)		// запись в файл по пути path
	{
		if(File.Exists(path)) File.Delete(path);
		FileStream fw2 = File.OpenWrite(path);
		fw2.Write(ins, 0, ins.Length);
		fw2.Close();
	}					
}
