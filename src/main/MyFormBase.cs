using System;
using System.Globalization;
using bririlin.unity.ui;
using surface;

namespace main
{
	/// <summary>
	/// Base of every form. The form manager calls Init, Update, Resume, Finish and Draw.
	/// </summary>
	public class MyFormBase
	{
		public int id_;
		public String[] softLabel_ = new String[4];
		public GameView view_ = new GameView();

		public MyFormBase(int id)
		{
			id_ = id;
		}

		public virtual bool Init()
		{
			SetSoftLabel(null, null, null, null);
			return true;
		}

		public virtual bool Update() { return true; }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool CheckMainWindow() { return true; }
		public virtual int GetTouchValue(int type, int index) { return 0; }
		public virtual void SetTouchValue(int type, int value) { }

		/// <summary>The labels of soft keys F1 to F4; null leaves a slot empty.</summary>
		public void SetSoftLabel(String a, String b, String c, String d)
		{
			softLabel_ = new String[] { a, b, c, d };
		}

		public bool Push(MyFormBase form)
		{
			return FormManager.GetInstance().Push(form);
		}

		/// <summary>For example 12345 gives ¥12,345.</summary>
		public static String YEN(long value)
		{
			return "¥" + value.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
