using System;
using System.IO;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using form;
using java.lang;
using java.util;
using Newtonsoft.Json;

namespace main
{
	/// <summary>
	/// The game's data, loaded once from res/ beside the program: the tables from data.json (arrays
	/// indexed by id, null where a table allows gaps), the art from one JSON file each.
	/// </summary>
	public class AppData
	{
		public static AppData instance_;

		[JsonProperty] public static String[] talks_;
		[JsonProperty] public static String[] softLabels_;

		public SaveData save_ = new SaveData();
		public SaveData sysSave_ = new SaveData();
		public Character[] characters_;
		public ItemData[] itemData_;
		public LordData[] lordData_;
		public TerritoryData[] territoryData_;
		public ChipModel[] chipModels_;
		public EventData[] eventData_;
		public int[] eventNum_ = new int[256];
		public MotionSetData[] motionSetData_;
		public FlightData[] flightData_;
		public EquipImageData[] equipImageData_;
		public String[] newsTitles_;
		public String[] eventMsgs_;
		public game.Map map_;

		[JsonIgnore] public ResourceManager resHead_, resBody_, resFlight_, resChip_, resFukidashi_;
		[JsonIgnore] public LordData lordImperial_;
		[JsonIgnore] public int[][] worldMapLord_;
		[JsonIgnore] public Vector worldMapRoads_ = new Vector();
		[JsonIgnore] public Vector delayEvents_ = new Vector();
		[JsonIgnore] public Vector popupMessages_ = new Vector();
		[JsonIgnore] public GameForm frmGame_;
		[JsonIgnore] public TitleForm frmTitle_;

		public static AppData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new AppData();
				instance_.Load();
			}
			return instance_;
		}

		void Load()
		{
			String dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "res");
			JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(dir, "data.json")), this);
			resHead_ = new ResourceManager(Path.Combine(dir, "head.json"));
			resBody_ = new ResourceManager(Path.Combine(dir, "body.json"));
			resFlight_ = new ResourceManager(Path.Combine(dir, "flight.json"));
			resChip_ = new ResourceManager(Path.Combine(dir, "chip.json"));
			resFukidashi_ = new ResourceManager(Path.Combine(dir, "fukidashi.json"));

			foreach (BaseData[] table in new BaseData[][] { characters_, itemData_, lordData_, territoryData_, chipModels_, eventData_, motionSetData_, flightData_, equipImageData_ })
			{
				for (int index = 0; index < table.Length; index++)
				{
					if (table[index] != null)
						table[index].id_ = index;
				}
			}

			int series = 0;
			foreach (Character c in characters_)
				series = System.Math.Max(series, c.series_);
			Character.seriesTable_ = new Character[series + 1][];
			for (int index = 0; index <= series; index++)
				Character.seriesTable_[index] = Array.FindAll(characters_, c => c.type_ != -1 && c.series_ == index);
			foreach (Character c in characters_)
				c.UpdateRenderInfo();

			worldMapLord_ = JTool.MakeArray<int[][]>(new int[] { 8, 8 });
			ArrayInit(worldMapLord_, -1);
			foreach (LordData lord in lordData_)
			{
				if (lordImperial_ == null && lord.type_ == 4)
					lordImperial_ = lord;
				if (lord.state_ != 0)
					worldMapLord_[lord.position_[1]][lord.position_[0]] = lord.id_;
			}
			WorldMapRoadUpdate();

			map_.Load(this);
			frmGame_ = new GameForm();
			frmTitle_ = new TitleForm();
		}

		public int[] IntegerVectorToIntAry(Vector vec)
		{
			int[] ary = new int[vec.Size()];
			for (int index = 0; index < ary.Length; index++)
				ary[index] = ((JInteger)vec.ElementAt(index)).IntValue();
			return ary;
		}

		public static void ArrayInit(int[] ary, int value)
		{
			for (int index = 0; index < ary.Length; index++)
				ary[index] = value;
		}

		public static void ArrayInit(int[][] ary, int value)
		{
			foreach (int[] a in ary)
				ArrayInit(a, value);
		}

		public static int[] ArrayCopy(int[] ary)
		{
			return (int[])ary.Clone();
		}

		public static int ClampMin(int value, int min) { return value < min ? min : value; }
		public static long ClampMin(long value, long min) { return value < min ? min : value; }
		public static int ClampMax(int value, int max) { return value > max ? max : value; }

		/// <summary>The index of value in ary, or -1.</summary>
		public static int Search(int[] ary, int value)
		{
			return Array.IndexOf(ary, value);
		}

		/// <summary>Fills the fields {0}, {1}, ... of text from the tab-separated arg.</summary>
		public static String FillFields(String text, String arg)
		{
			if (arg == null)
				return text;
			String[] st = StringUtil.Split(arg, "\t");
			for (int index = 0; index < st.Length; index++)
				text = text.Replace("{" + index + "}", st[index]);
			return text;
		}

		/// <summary>
		/// Counts the event, brings in the villagers of its code-15 script entries and queues its
		/// message as a popup. An event without data only counts.
		/// </summary>
		public void ExecEvent(int id, String arg = null)
		{
			eventNum_[id]++;
			if (id >= eventData_.Length || eventData_[id] == null)
				return;
			EventData data = eventData_[id];
			foreach (int[] entry in data.execsScript_)
			{
				if (entry[0] == 15)
					frmGame_.AppearNewVillager(characters_[entry[1]], true, false);
			}
			popupMessages_.AddElement(FillFields(eventMsgs_[data.msg_], arg));
		}

		public bool CheckAlreadyEvent(int id)
		{
			return eventNum_[id] > 0;
		}

		/// <summary>A road for each pair in a lord's roads_ where both lords are shown.</summary>
		public void WorldMapRoadUpdate()
		{
			worldMapRoads_.RemoveAllElements();
			foreach (LordData lord in lordData_)
			{
				foreach (int other in lord.roads_)
				{
					if (lord.state_ != 0 && lordData_[other].state_ != 0)
						worldMapRoads_.AddElement(new int[] { lord.id_, other });
				}
			}
		}

		/// <summary>True when a soft key of the top form labelled softLabels_[n] was pressed this frame.</summary>
		public bool IsPushSoftLabel(int n)
		{
			String[] labels = FormManager.GetInstance().GetTopForm().softLabel_;
			for (int index = 0; index < labels.Length; index++)
			{
				if (softLabels_[n].Equals(labels[index]) && Canvas.GetInstance().CheckKeyPulse(1 << (21 + index)))
					return true;
			}
			return false;
		}

		public void ClearPopupMessages()
		{
			popupMessages_.RemoveAllElements();
		}

		/// <summary>
		/// Draws the sprites of body seb seb at frame: part 0 the head (head, or the character's own
		/// when -1), parts 1 to 9 the character's equipment images, parts 10 and up the body (body,
		/// or the character's own; values under 100 are drawn from slot value + 10). Negative parts
		/// are points. A character riding the pet given as {x, y, seb, frame, id} is drawn on it.
		/// </summary>
		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, int chara, int reverse, int head, int body, int[] pet = null)
		{
			Character c = characters_[chara];
			if (pet != null && c.GetPet() != null && c.GetPet().id_ == pet[4])
				DrawHuman(g, pet[0], pet[1], pet[2], pet[3], pet[4], reverse, -1, -1);
			foreach (int[] s in resBody_.seb[seb].GetSprites(frame))
			{
				int part = s[1];
				Image img = null;
				if (part == 0)
					img = resHead_.img[head != -1 ? head : c.head_];
				else if (part > 0 && part < 10)
					img = c.renderImages_[part - 1];
				else if (part >= 10)
				{
					int b = body != -1 ? body : c.body_[0];
					img = resBody_.img[b < 100 ? b + 10 : b];
				}
				if (img != null)
					g.DrawImage(img, x + s[6], y + s[7], s[2], s[3], s[4] ^ reverse, s[5]);
			}
		}

		public void DrawSebImage(Graphics g, int x, int y, int[] sprite, Image img)
		{
			g.DrawImage(img, x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
		}

		/// <summary>Draws n with at least digits digits. The font and anchor are not used here.</summary>
		public void DrawNumImage(Graphics g, int font, int n, int x, int y, int anchor, int digits)
		{
			g.SetColor(255, 255, 255);
			g.DrawString(StringUtil.FormatString(JString.ValueOf(n), digits), x, y);
		}

		/// <summary>Bubble kind (0 to 14) is seb kind of resFukidashi_; its tail is seb 15 + kind.</summary>
		public void DrawFukidashi(Graphics g, int x, int y, int kind, int frame)
		{
			resFukidashi_.DrawSeb(g, x, y, kind, frame);
		}

		public void DrawFukidashiOrigin(Graphics g, int x, int y, int kind, int frame)
		{
			resFukidashi_.DrawSeb(g, x, y, 15 + kind, frame);
		}

		public int GetBodyFrame(int seb, int tick)
		{
			return tick / 4 % resBody_.seb[seb].frames_.Length;
		}

		/// <summary>The motion's frame for posture at step tick / motionSpeed_, looping.</summary>
		public int GetBodyFrame(Character chara, int motionSet, int tick, bool battle, int posture)
		{
			MotionData motion = GetMotion(chara, motionSet, battle);
			int[] frames = motion.frames_[posture];
			return frames[tick / motion.motionSpeed_[posture] % frames.Length];
		}

		/// <summary>The motion of the set for the character's motion type and mode, or null.</summary>
		public MotionData GetMotion(Character chara, int set, bool battle)
		{
			MotionSetData data = motionSetData_[set];
			int type = chara.GetMotionType();
			if (data == null || type >= data.motions_.Length || data.motions_[type] == null)
				return null;
			return data.motions_[type][battle ? 1 : 0];
		}

		/// <summary>The weapon's own seb when it has one, else seb.</summary>
		public int GetEquipSeb(Character chara, int seb)
		{
			ItemData weapon = chara.GetEquipItem(0);
			return weapon != null && weapon.seb_ != -1 ? weapon.seb_ : seb;
		}

		public int GetRotateBody(int seb, int dir)
		{
			return seb + dir;
		}
	}
}
