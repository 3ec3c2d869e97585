// Stand-in for the maker's engine layer (bririlin.unity.ui): drawing over System.Drawing, blank
// placeholder images, sprite resources read from JSON, key state, and the host window (Windows
// Forms) that takes the engine's place. Only the members the game calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace bririlin.unity.ui
{
	public class Graphics
	{
		static Font font_ = new Font("WenQuanYi Micro Hei", 11, GraphicsUnit.Pixel);
		System.Drawing.Graphics g_;
		SolidBrush brush_ = new SolidBrush(Color.White);

		public Graphics(Image img) { g_ = System.Drawing.Graphics.FromImage(img.bitmap_); }

		public static int GetColorOfRGB(int r, int g, int b) { return Color.FromArgb(r, g, b).ToArgb(); }
		/// <summary>An ARGB value; GetColorOfRGB gives opaque ones.</summary>
		public void SetColor(int argb) { brush_.Color = Color.FromArgb(argb); }
		public void SetColor(int r, int g, int b) { SetColor(GetColorOfRGB(r, g, b)); }
		public void FillRect(int x, int y, int w, int h) { g_.FillRectangle(brush_, x, y, w, h); }
		public void FillRectPoint(int x1, int y1, int x2, int y2) { FillRect(x1, y1, x2 - x1, y2 - y1); }
		public void DrawString(string text, int x, int y) { DrawString(text, x, y, 0); }
		public void DrawString(long value, int x, int y, int anchor) { DrawString(value.ToString(), x, y, anchor); }

		/// <summary>Anchor bit 2 centres the text on x; otherwise x is its left edge.</summary>
		public void DrawString(string text, int x, int y, int anchor)
		{
			if ((anchor & 2) != 0)
				x -= (int)g_.MeasureString(text, font_).Width / 2;
			g_.DrawString(text, font_, brush_, x, y);
		}

		/// <summary>Alpha 255 is opaque; rotation is in degrees about the image centre.</summary>
		public void DrawImage(Image img, int x, int y, int alpha, int rotation, int flipX, int flipY)
		{
			Bitmap bmp = img.bitmap_;
			GraphicsState state = g_.Save();
			g_.TranslateTransform(x + bmp.Width / 2f, y + bmp.Height / 2f);
			g_.RotateTransform(rotation);
			g_.ScaleTransform(flipX != 0 ? -1 : 1, flipY != 0 ? -1 : 1);
			ImageAttributes attr = new ImageAttributes();
			attr.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
			g_.DrawImage(bmp, new Rectangle(-bmp.Width / 2, -bmp.Height / 2, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attr);
			g_.Restore(state);
		}
	}

	/// <summary>A bitmap; the placeholders are blank, one flat colour.</summary>
	public class Image
	{
		public Bitmap bitmap_;

		public Image(int width, int height, int rgb)
		{
			bitmap_ = new Bitmap(width, height);
			using (var g = System.Drawing.Graphics.FromImage(bitmap_))
				g.Clear(Color.FromArgb(unchecked((int)0xFF000000) | rgb));
		}
	}

	/// <summary>Sprite frames: a sprite is 8 ints, [1] part or image id (negative: a point),
	/// [2] alpha, [3] rotation, [4] [5] flips, [6] [7] offset.</summary>
	public class Seb
	{
		public int[][][] frames_;
		public int[] GetSprite(int frame, int index) { return frames_[frame][index]; }
		public int[][] GetSprites(int frame) { return frames_[frame]; }
	}

	/// <summary>Images and sebs from one JSON file: {"img": [[w, h, rgb] or null], "seb": [frames or null]}.</summary>
	public class ResourceManager
	{
		public Image[] img;
		public Seb[] seb;

		public ResourceManager(string path)
		{
			JObject o = JObject.Parse(File.ReadAllText(path));
			int[][] imgs = o["img"].ToObject<int[][]>();
			img = new Image[imgs.Length];
			for (int index = 0; index < imgs.Length; index++)
				if (imgs[index] != null)
					img[index] = new Image(imgs[index][0], imgs[index][1], imgs[index][2]);
			int[][][][] sebs = o["seb"].ToObject<int[][][][]>();
			seb = new Seb[sebs.Length];
			for (int index = 0; index < sebs.Length; index++)
				if (sebs[index] != null)
					seb[index] = new Seb { frames_ = sebs[index] };
		}

		public void DrawSeb(Graphics g, int x, int y, int sebId, int frame)
		{
			foreach (int[] s in seb[sebId].GetSprites(frame))
				if (s[1] >= 0)
					g.DrawImage(img[s[1]], x + s[6], y + s[7], s[2], s[3], s[4], s[5]);
		}
	}

	/// <summary>Key state, one bit a key, set once a frame.</summary>
	public class Canvas
	{
		static Canvas instance_ = new Canvas();
		int keys_;
		int pulse_;
		int ignore_;
		int[] held_ = new int[32];

		public static Canvas GetInstance() { return instance_; }

		public void SetKeyState(int keys)
		{
			ignore_ &= keys;
			keys &= ~ignore_;
			pulse_ = keys & ~keys_;
			keys_ = keys;
			for (int bit = 0; bit < 32; bit++)
				held_[bit] = (keys >> bit & 1) == 0 ? 0 : held_[bit] + 1;
		}

		/// <summary>Keys held now are ignored until released.</summary>
		public void DecideKeyState()
		{
			ignore_ |= keys_;
			keys_ = pulse_ = 0;
		}

		public bool CheckKeyPulse(int bits) { return (pulse_ & bits) != 0; }

		/// <summary>True on the first frame a key is held, then every 3 frames from the 10th.</summary>
		public bool CheckKeyRepeat(int bits)
		{
			for (int bit = 0; bit < 32; bit++)
			{
				int n = held_[bit];
				if (((bits & keys_) >> bit & 1) == 1 && (n == 1 || n >= 10 && (n - 10) % 3 == 0))
					return true;
			}
			return false;
		}
	}

	/// <summary>The host window: 240 x 256, 30 frames a second.</summary>
	public class GameWindow : Form
	{
		Image screen_ = new Image(240, 256, 0);
		Graphics g_;
		int keys_;
		int pressed_;

		public GameWindow()
		{
			g_ = new Graphics(screen_);
			Text = "DebugForm";
			ClientSize = new Size(240, 256);
			DoubleBuffered = true;
			var timer = new Timer { Interval = 33 };
			timer.Tick += (s, e) => Tick();
			timer.Start();
		}

		void Tick()
		{
			// Keys pressed and released between two frames still count once.
			Canvas.GetInstance().SetKeyState(keys_ | pressed_);
			pressed_ = 0;
			main.FormManager.GetInstance().Update();
			main.FormManager.GetInstance().Draw(g_);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e) { e.Graphics.DrawImage(screen_.bitmap_, 0, 0); }
		protected override bool IsInputKey(Keys keyData) { return true; }
		protected override void OnKeyDown(KeyEventArgs e) { keys_ |= KeyBit(e.KeyCode, e.Shift); pressed_ |= KeyBit(e.KeyCode, e.Shift); }
		protected override void OnKeyUp(KeyEventArgs e) { keys_ &= ~(KeyBit(e.KeyCode, false) | KeyBit(e.KeyCode, true)); }
		protected override void OnMouseDown(MouseEventArgs e) { global::surface.GameView.Touch(e.X, e.Y, true); }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.None)
				global::surface.GameView.Touch(e.X, e.Y, false);
		}

		/// <summary>Arrows = bits 16-19 (left, up, right, down), Enter = 20, F1-F4 = 21-24,
		/// 0-9 = 0-9, * = 10, # = 11.</summary>
		static int KeyBit(Keys k, bool shift)
		{
			if (shift && k == Keys.D3)
				return 1 << 11;
			if (shift && k == Keys.D8 || k == Keys.Multiply)
				return 1 << 10;
			if (k >= Keys.D0 && k <= Keys.D9)
				return 1 << (k - Keys.D0);
			if (k >= Keys.NumPad0 && k <= Keys.NumPad9)
				return 1 << (k - Keys.NumPad0);
			if (k >= Keys.Left && k <= Keys.Down)
				return 1 << (16 + (k - Keys.Left));
			if (k == Keys.Enter)
				return 1 << 20;
			if (k >= Keys.F1 && k <= Keys.F4)
				return 1 << (21 + (k - Keys.F1));
			return 0;
		}

		public static void Run() { Application.Run(new GameWindow()); }
	}
}
