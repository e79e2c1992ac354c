using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MelneNia;
using Xunit;

/// <summary>
/// Opens the program's main window the way it starts: Load runs in the install folder (the test
/// output, where the runner lives) and stops at the registration check, since no bpmdata.bin is
/// there. The helper then carries on with what Load does after the check, and drives the
/// window's own handlers. Modal dialogs are answered by Dialogs.
/// </summary>
public class MainWindow : IDisposable
{
	public static readonly string InstallPath = Application.StartupPath;
	public static readonly string Played = Path.Combine(InstallPath, "playsound.wav");
	public FRM_MelneNia Form;
	public Dialogs Dialogs = new Dialogs();
	public Exception LoadStop;
	/// <summary>The loops the build ships in LoopDips, read before the first window empties it.</summary>
	static readonly Dictionary<string, byte[]> ShippedDips = new Dictionary<string, byte[]>();

	static MainWindow()
	{
		string shipped = Path.Combine(InstallPath, "LoopDips");
		foreach (string file in Directory.Exists(shipped) ? Directory.GetFiles(shipped) : new string[0])
			ShippedDips[Path.GetFileName(file)] = File.ReadAllBytes(file);
	}

	public MainWindow() : this(true)
	{
	}

	public MainWindow(bool fresh) : this(fresh, false)
	{
	}

	/// <summary>
	/// A fresh install when fresh, else what the last window left (settings.bin, default.xtf).
	/// LoopDips is empty unless shippedDips, when it holds what the build ships.
	/// </summary>
	public MainWindow(bool fresh, bool shippedDips)
	{
		Environment.SetEnvironmentVariable("WINMM_PLAYSOUND_FILE", Played);
		foreach (string folder in new string[] { "LoopDips", "ManglerTemplates", "SavedLoops", "MySongs" })
		{
			string path = Path.Combine(InstallPath, folder);
			if (Directory.Exists(path))
				Directory.Delete(path, true);
			Directory.CreateDirectory(path);
		}
		if (shippedDips)
			foreach (KeyValuePair<string, byte[]> dip in ShippedDips)
				File.WriteAllBytes(Path.Combine(Path.Combine(InstallPath, "LoopDips"), dip.Key), dip.Value);
		foreach (string file in new string[] { "settings.bin", "default.xtf", "playsound.wav", "bpmdata.bin" })
			if (fresh || file == "playsound.wav")
				File.Delete(Path.Combine(InstallPath, file));
		this.Form = new FRM_MelneNia();
		// Windows Forms hands an exception thrown in Load to ThreadException.
		ThreadExceptionEventHandler stop = delegate(object sender, ThreadExceptionEventArgs e) { this.LoadStop = e.Exception; };
		Application.ThreadException += stop;
		this.Form.Show();
		Application.ThreadException -= stop;
		Call("updateProcessChain");
		Call("loadReferenceLoop");
		Application.DoEvents();
	}

	public object Call(string method, params object[] args)
	{
		try
		{
			return typeof(FRM_MelneNia).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this.Form, args);
		}
		catch (TargetInvocationException e)
		{
			throw new Exception(method + " failed", e.InnerException);
		}
	}

	/// <summary>Runs an event handler of the window, as a click does.</summary>
	public void Click(string handler)
	{
		Call(handler, this.Form, EventArgs.Empty);
		this.Dialogs.Check();
	}

	public T Get<T>(string field)
	{
		return (T)Field(field).GetValue(this.Form);
	}

	public void Set(string field, object value)
	{
		Field(field).SetValue(this.Form, value);
	}

	static FieldInfo Field(string name)
	{
		return typeof(FRM_MelneNia).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	}

	public Control Control(string name)
	{
		return Get<Control>(name);
	}

	/// <summary>New Scan of a song through PB_NewScan and its file dialog.</summary>
	public void NewScan(string song)
	{
		this.Dialogs.File(Get<OpenFileDialog>("OFD_ChooseWav"), song);
		Click("PB_NewScan_Click");
	}

	public void Dispose()
	{
		this.Dialogs.Dispose();
		try
		{
			this.Form.StopLoop();
		}
		catch (Exception)
		{
		}
		if (this.Form.ScanStream != null)
			this.Form.ScanStream.Close();
		if (this.Form.referenceLoopFileStream != null)
			this.Form.referenceLoopFileStream.Close();
		this.Form.Dispose();
		foreach (Form f in new List<Form>(OpenForms()))
			f.Dispose();
	}

	public static List<Form> OpenForms()
	{
		List<Form> forms = new List<Form>();
		foreach (Form f in Application.OpenForms)
			forms.Add(f);
		return forms;
	}
}

/// <summary>
/// Answers the modal dialogs a handler opens, on the window's own thread: a message box gets
/// the next queued answer (OK when none is queued) and its text is kept in Messages; a file or
/// folder dialog gets the queued path.
/// </summary>
public class Dialogs : IDisposable
{
	public List<string> Messages = new List<string>();
	readonly Queue<DialogResult> answers = new Queue<DialogResult>();
	readonly Queue<KeyValuePair<CommonDialog, string>> paths = new Queue<KeyValuePair<CommonDialog, string>>();
	readonly List<KeyValuePair<Type, Action<Form>>> handlers = new List<KeyValuePair<Type, Action<Form>>>();
	readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
	readonly Dictionary<Form, DateTime> waiting = new Dictionary<Form, DateTime>();
	Exception failure;
	static readonly Type MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

	public Dialogs()
	{
		this.timer.Interval = 20;
		this.timer.Tick += delegate { Answer(); };
		this.timer.Start();
	}

	public void Reply(DialogResult answer)
	{
		this.answers.Enqueue(answer);
	}

	public void File(CommonDialog dialog, string path)
	{
		this.paths.Enqueue(new KeyValuePair<CommonDialog, string>(dialog, path));
	}

	/// <summary>Hands the next shown form of this type to the test, which closes it.</summary>
	public void On<T>(Action<T> handler) where T : Form
	{
		this.handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), delegate(Form f) { handler((T)f); }));
	}

	/// <summary>Throws what went wrong while a dialog was answered, once the handler is back.</summary>
	public void Check()
	{
		Exception e = this.failure;
		this.failure = null;
		if (e != null)
			throw new Exception("while a dialog was open", e);
	}

	public string Last
	{
		get { return this.Messages.Count == 0 ? null : this.Messages[this.Messages.Count - 1]; }
	}

	void Answer()
	{
		foreach (Form f in MainWindow.OpenForms())
		{
			if (!f.Visible || !f.Modal || f is ProgressBarModal)
				continue;
			try
			{
				if (Answer(f))
					continue;
			}
			catch (Exception e)
			{
				this.failure = e;
				f.Close();
			}
			// A dialog nobody answers is closed after a while, so a test fails instead of hanging.
			if (!this.waiting.ContainsKey(f))
				this.waiting[f] = DateTime.Now;
			else if (DateTime.Now - this.waiting[f] > TimeSpan.FromSeconds(20))
			{
				this.failure = new Exception("unanswered " + f.GetType().Name + " " + f.Text);
				f.Close();
			}
		}
	}

	bool Answer(Form f)
	{
		if (f.GetType() == MessageBoxForm)
		{
			this.Messages.Add((string)MessageBoxForm.GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
			f.DialogResult = this.answers.Count > 0 ? this.answers.Dequeue() : DialogResult.OK;
			return true;
		}
		for (int i = 0; i < this.handlers.Count; i++)
		{
			if (this.handlers[i].Key.IsInstanceOfType(f))
			{
				Action<Form> handler = this.handlers[i].Value;
				this.handlers.RemoveAt(i);
				// Run after this tick, so message boxes the handler brings up are answered too.
				f.BeginInvoke((MethodInvoker)delegate
				{
					try
					{
						handler(f);
					}
					catch (Exception e)
					{
						this.failure = e;
						f.Close();
					}
				});
				return true;
			}
		}
		if (this.paths.Count > 0 && f == typeof(CommonDialog).GetField("form", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.paths.Peek().Key))
		{
			KeyValuePair<CommonDialog, string> next = this.paths.Dequeue();
			if (next.Key is FolderBrowserDialog)
			{
				((FolderBrowserDialog)next.Key).SelectedPath = next.Value;
				f.DialogResult = DialogResult.OK;
			}
			else
			{
				Private<ComboBox>(next.Key, "fileNameComboBox").Text = next.Value;
				Private<Button>(next.Key, "openSaveButton").PerformClick();
			}
			return true;
		}
		return false;
	}

	static T Private<T>(object o, string name)
	{
		return (T)typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	public void Dispose()
	{
		this.timer.Stop();
		this.timer.Dispose();
	}
}
