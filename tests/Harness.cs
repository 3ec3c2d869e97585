using System.Reflection;
using bririlin.unity.ui;
using form;
using main;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as Program and the window join it: a fresh load, the game form with the
/// debug menu pushed on it, then keys one frame at a time (SetKeyState, Update, Draw).
/// </summary>
public class Harness
{
	public const int Left = 1 << 16, Up = 1 << 17, Right = 1 << 18, Down = 1 << 19, Select = 1 << 20, F1 = 1 << 21, F2 = 1 << 22, Sharp = 1 << 11;

	protected AppData apdat_;
	protected DebugForm menu_ = new DebugForm();
	protected Image screen_ = new Image(240, 256, 0);
	protected Graphics g_;

	public Harness()
	{
		g_ = new Graphics(screen_);
		AppData.instance_ = null;
		apdat_ = AppData.GetInstance();
		Canvas.GetInstance().SetKeyState(0);
		FormManager.GetInstance().ChangeCurrentForm(apdat_.frmGame_, false);
		FormManager.GetInstance().Push(menu_);
	}

	protected MyFormBase Top => FormManager.GetInstance().GetTopForm();

	protected void Frame(int keys)
	{
		Canvas.GetInstance().SetKeyState(keys);
		FormManager.GetInstance().Update();
		FormManager.GetInstance().Draw(g_);
	}

	/// <summary>Each press is a frame with the keys held and a frame with none.</summary>
	protected void Press(int keys, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			Frame(keys);
			Frame(0);
		}
	}

	/// <summary>Selects a main-list row and presses the select key on it.</summary>
	protected void Run(int row)
	{
		Press(Down, row);
		Press(Select);
	}

	protected T Field<T>(string name)
	{
		return (T)typeof(DebugForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu_);
	}
}
