using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the program's forms as a user and the hook would.</summary>
static class Ui
{
    static Ui()
    {
        // No run asks the built-in update address: nothing listens on this port.
        RegistryHelper.PrimaryHost = "http://127.0.0.1:9/";
        NativeOut.Start();
    }

    /// <summary>Forgets every stored setting.</summary>
    public static void Fresh()
    {
        Registry.CurrentUser.DeleteSubKeyTree(SettingsStore.KeyPath, false);
    }

    static readonly System.Collections.Generic.List<Timer> timers = new System.Collections.Generic.List<Timer>();

    static Timer NewTimer(int milliseconds)
    {
        Timer timer = new Timer { Interval = milliseconds };
        timers.Add(timer);
        return timer;
    }

    /// <summary>
    /// Starts the program through Launcher.Main and runs the steps once its window is open (not
    /// where the program ends before); what the tests left waiting is dropped when it ends.
    /// </summary>
    public static void RunMain(Action<MainForm> steps)
    {
        Exception failure = null;
        After(200, () =>
        {
            MainForm form = Application.OpenForms.OfType<MainForm>().LastOrDefault(f => !f.IsDisposed);
            if (form == null) return;
            try { steps(form); }
            catch (Exception e) { failure = e; }
            if (!form.IsDisposed) form.Close();
        });
        try
        {
            typeof(Launcher).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
        finally
        {
            timers.ForEach(t => t.Dispose());
            timers.Clear();
        }
        if (failure != null) throw new Exception("while the window was open", failure);
    }

    /// <summary>Runs the action once on the UI thread after the delay, inside whatever loop is running.</summary>
    public static void After(int milliseconds, Action action)
    {
        Timer timer = NewTimer(milliseconds);
        timer.Tick += (s, e) => { timer.Dispose(); action(); };
        timer.Start();
    }

    /// <summary>Once a modal dialog of the type (and, where given, of that kind) opens, hands it to the action.</summary>
    public static void OnDialog<T>(Action<T> action, Func<T, bool> which = null) where T : Form
    {
        Timer timer = NewTimer(50);
        timer.Tick += (s, e) =>
        {
            T dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Modal && f.Visible && (which == null || which(f)));
            if (dialog == null) return;
            timer.Dispose();
            action(dialog);
        };
        timer.Start();
    }

    /// <summary>Once a message box with a button named for the answer ("Yes", "No", "OK") opens, clicks it.</summary>
    public static void Answer(DialogResult answer, Action<Form> look = null)
    {
        Func<Form, Button> button = d => All(d).OfType<Button>().FirstOrDefault(b => b.Text == answer.ToString());
        OnDialog<Form>(d =>
        {
            if (look != null) look(d);
            button(d).PerformClick();
        }, d => button(d) != null);
    }

    public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
    {
        foreach (Control c in parent.Controls)
        {
            yield return c;
            foreach (Control d in All(c)) yield return d;
        }
    }

    public static T Find<T>(Control form, string name) where T : Control
    {
        return All(form).OfType<T>().First(c => c.Name == name);
    }

    /// <summary>Clicks the control as the mouse would.</summary>
    public static void Click(Control control)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    /// <summary>Delivers a window message to the control as the hook would.</summary>
    public static void Send(Control target, int msg, IntPtr wParam, IntPtr lParam)
    {
        Message m = Message.Create(target.Handle, msg, wParam, lParam);
        object[] args = { m };
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    public static void Send(Control target, int msg, int wParam, int lParam)
    {
        Send(target, msg, new IntPtr(wParam), new IntPtr(lParam));
    }

    /// <summary>Whether the cell's picture shows the dot (0..5 upper, 6..7 the lower pair) black.</summary>
    public static bool Dot(MainForm form, int cell, int dot)
    {
        PictureBox box = Find<PictureBox>(form, "pictureBox" + (cell + 1));
        int w = box.Width / 7, h = box.Height / 13;
        int x = w + dot % 6 / 3 * 3 * w + (dot >= 6 ? (dot - 6) * 3 * w : 0);
        int y = dot >= 6 ? h : 4 * h + dot % 3 * 3 * h;
        System.Drawing.Color pixel = ((System.Drawing.Bitmap)box.Image).GetPixel(x + w, y + h);
        return pixel.A > 128 && pixel.R < 128;
    }

    public static object Field(object owner, string name)
    {
        Type type = owner as Type ?? owner.GetType();
        return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
            .GetValue(owner is Type ? null : owner);
    }

    /// <summary>Lets the window's timers and workers run for a while.</summary>
    public static void Pump(int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }
}

/// <summary>What the native stand-ins print on standard output, read back from a file.</summary>
static class NativeOut
{
    static string file;

    [DllImport("libc")] static extern int open(string path, int flags, int mode);
    [DllImport("libc")] static extern int dup2(int from, int to);
    [DllImport("libc")] static extern int fflush(IntPtr stream);
    [DllImport("libc")] static extern IntPtr dlsym(IntPtr handle, string name);
    [DllImport("libc")] static extern void flockfile(IntPtr stream);
    [DllImport("libc")] static extern void funlockfile(IntPtr stream);

    public static void Start()
    {
        file = Path.GetTempFileName();
        dup2(open(file, 0x401 /* O_WRONLY | O_APPEND */, 0), 1);
    }

    /// <summary>Until Release, a stand-in that prints on another thread waits in its call, as a slow reader would.</summary>
    public static void Hold()
    {
        flockfile(Stdout());
    }

    public static void Release()
    {
        funlockfile(Stdout());
    }

    static IntPtr Stdout()
    {
        return Marshal.ReadIntPtr(dlsym(IntPtr.Zero, "stdout"));
    }

    public static long Mark()
    {
        return new FileInfo(file).Length;
    }

    public static string Since(long mark)
    {
        fflush(IntPtr.Zero);
        using (FileStream s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            s.Position = mark;
            return new StreamReader(s, System.Text.Encoding.UTF8).ReadToEnd();
        }
    }
}
