/*
 * Implements a debug screen whose state_ picks one of four views: a scrolling menu that edits save
 * values and unlocks game data, a character sprite viewer, a head-and-body combination viewer, and
 * a motion preview where a fighter's character, equipment, posture and motions can be cycled and
 * played with projectiles and effects. Init must run first, because it builds every list the other
 * states index into, snapshots each character's equipment, and collects and deduplicates the talk
 * entries. Update reads keys each frame and changes state or game data. Draw renders the current
 * state and also advances effect animation. Finish restores the equipment that the preview
 * overwrote.
 */
using System;
using java.lang;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using surface;
using cfg;
using data;

namespace form
{
	/// <summary>
	/// Per-state selection indexes live in fields that Update and Draw share. select_, scrollValue_
	/// and confirm_ drive the menu, so a row added to GetText needs a matching branch in Update at
	/// the same position.
	/// </summary>
	public class DebugForm : MyFormBase
	{
		/// <summary>
		/// Message shown at the bottom of the main menu. ShowText sets it together with wait_, and
		/// Draw shows it only while wait_ is still positive.
		/// </summary>
		public String text_ = String.Empty;
		String keyValue_ = String.Empty;

		/// <summary>
		/// Active effect animations for the motion preview. Each element is an object[] holding
		/// int[] {x, y, tick counter, seb id, ticks per frame} and an int[] frame list; Update adds
		/// them and Draw advances and removes them.
		/// </summary>
		public java.util.Vector effect_ = new java.util.Vector();
		/// <summary>
		/// Active projectiles in the motion preview. Each element is int[] {flight data id, x, y,
		/// age, start x, start y}; Update adds speed_ to x every frame and drops the entry once x
		/// passes 260.
		/// </summary>
		public java.util.Vector flight_ = new java.util.Vector();

		/// <summary>
		/// Screen origin of the previewed fighter; projectile and effect spawn points are offsets
		/// from it.
		/// </summary>
		internal int CHARA_X = 60;
		internal int CHARA_Y = 230;

		/// <summary>
		/// Values of state_. In Update and Draw, every state except STATE_MAIN is ignored when
		/// MyConfig.DEBUGWINDOW_LITE is set.
		/// </summary>
		const int STATE_MAIN = 0;
		const int STATE_CHARA = 1;
		const int STATE_BODY = 2;
		const int STATE_ACTION = 3;

		/// <summary>
		/// One entry for the talk check row. text_ is the string handed to SubForm.MakeTalkForm,
		/// and key_ is the tab-separated fields from index 3 onward joined together, which Init
		/// uses to drop duplicates.
		/// </summary>
		class TalkObject
		{
			/// <summary>
			/// Speaker character id. It stays -1 for entries taken from AppData.talks_; for lord
			/// talks without a fixed speaker, Init picks one from the lord's members.
			/// </summary>
			public int chara_ = -1;
			public bool data_;
			public String text_;
			public String arg_;
			public String key_;
		}

		/// <summary>
		/// Rebuilt in Init; its size is the wrap range of confirm_[0].
		/// </summary>
		public java.util.Vector talks_ = new java.util.Vector();

		AppData apdat_;
		Canvas canvas_;
		FormManager formMan_;

		/// <summary>
		/// Returns the main menu rows as {label, value} pairs. Update assigns row numbers by
		/// counting its branches in the same order, so rows here and branches there must stay
		/// aligned. Money, year and month are read live from save_, with year and month shown
		/// one-based, which is why Update and Draw call this again every frame.
		/// </summary>
		internal String[][] GetText()
		{
			return new String[][]
			{
				new String[] { "资金", MyFormBase.YEN(apdat_.save_.lngs[0]) },
				new String[] { "年", (apdat_.save_.ints[5] + 1) + " 年" },
				new String[] { "月", (apdat_.save_.ints[6] + 1) + " 月" },
				new String[] { "标记ALL", "" },
				new String[] { "闪烁确认", "" },
				new String[] { "\u3000组合确认", "" },
				new String[] { "参照ALL", "" },
				new String[] { "建築ALL", "" },
				new String[] { "系统名称ALL", "" },
				new String[] { "勢力ALL", "" },
				new String[] { "領地ALL", "" },
				new String[] { "演習場ON", "" },
				new String[] { "迅速导入", "" },
				new String[] { "抵抗确认", "" },
				new String[] { "ﾌｷﾀﾞｼ（图标）确认", "" + fukidashi_ + "/" + 15 },
				new String[] { "会话 确认", "" + (confirm_[0] + 1) + "/" + talks_.Size() },
				new String[] { "记事 确认", "" + (confirm_[1] + 1) + "/" + apdat_.newsTitles_.Length },
				new String[] { "事件 确认", "" + (confirm_[2] + 1) + "/" + apdat_.eventMsgs_.Length },
				new String[] { "回到标题画面", "" },
			};
		}

		/// <summary>
		/// Passes 6 to MyFormBase; all data setup happens in Init.
		/// </summary>
		public DebugForm() : base(6)
		{
		}

		/// <summary>
		/// Builds the lookup lists from AppData in a fixed order: characters, heads, bodies,
		/// preview characters and equipment, the equipment backup and the structure image lists. It
		/// then calls ChangeActionCharacter, which needs all of those, and finally gathers and
		/// deduplicates talks.
		/// </summary>
		public override bool Init()
		{
			base.Init();

			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();

			// 画面初期化
			canvas_.DecideKeyState();
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[2], null, null);
			// The form always opens on the main menu with balloon index 0. select_ and
			// scrollValue_ are not reset here, and confirm_ is static, so it carries over between
			// instances.
			state_ = STATE_MAIN;
			fukidashi_ = 0;

			// データ作成
			java.util.Vector vec = new java.util.Vector();
			// Indices of characters whose type_ is not -1. The character viewer cycles through
			// them, and the head and body lists look up genders in them.
			for (int index = 0; index < apdat_.characters_.Length; index++)
			{
				var chara = apdat_.characters_[index];
				if (chara.type_ == -1)
				{
					continue;
				}
				vec.AddElement(new JInteger(index));
			}
			charaList_ = apdat_.IntegerVectorToIntAry(vec);

			vec = new java.util.Vector();
			for (int index = 0; index < apdat_.characters_.Length; index++)
			{
				var chara = apdat_.characters_[index];
				if (chara.type_ == -1)
				{
					continue;
				}
				vec.AddElement(new JInteger(index));
			}
			charaList_ = apdat_.IntegerVectorToIntAry(vec);

			vec = new java.util.Vector();
			// Every loaded head image index, paired with the gender_ of the first listed character
			// whose head_ uses it, or -1 when no character does.
			for (int index = 0; index < apdat_.resHead_.img.Length; index++)
			{
				if (apdat_.resHead_.img[index] != null)
					vec.AddElement(new JInteger(index));
			}
			headList_ = JTool.MakeArray<int[][]>(new int[] { vec.Size(), 2 });
			for (int index = 0; index < vec.Size(); index++)
			{
				int i = ((JInteger)vec.ElementAt(index)).IntValue();
				headList_[index][0] = i;
				headList_[index][1] = -1;
				for (int index2 = 0; index2 < charaList_.Length; ++index2)
				{
					var chara = apdat_.characters_[charaList_[index2]];
					if (chara.head_ == i)
					{
						headList_[index][1] = chara.gender_;
						break;
					}
				}
			}

			// Bubble sort by the gender column in ascending order, so unused heads (-1) come first
			// and equal genders keep their order. Example: genders [1, -1, 0] become [-1, 0, 1].
			for (int loop = 0; loop < headList_.Length - 1; loop++)
			{
				for (int index = headList_.Length - 1; loop < index; index--)
				{
					if (headList_[index - 1][1] > headList_[index][1])
					{
						int[] vals = headList_[index];
						headList_[index] = headList_[index - 1];
						headList_[index - 1] = vals;
					}
				}
			}

			vec = new java.util.Vector();
			// Only body image slots 50 to 99 are scanned. Each index is stored minus 10, which is
			// the value compared with body_[0]. The seven-argument DrawHuman adds 10 back for
			// values under 100, so image 55 is stored as 45 and drawn from image 55.
			for (int index = 50; index < apdat_.resBody_.img.Length && index < 100; index++)
			{
				if (apdat_.resBody_.img[index] == null)
					continue;
				int body = index;
				if (body < 100)
					body -= 10;
				vec.AddElement(new JInteger(body));
			}
			// Pairs each body value with the gender_ of the first listed character whose body_[0]
			// equals it, or -1 when none does.
			bodyList_ = JTool.MakeArray<int[][]>(new int[] { vec.Size(), 2 });
			for (int index = 0; index < vec.Size(); ++index)
			{
				int i = ((JInteger)vec.ElementAt(index)).IntValue();
				bodyList_[index][0] = i;
				bodyList_[index][1] = -1;
				for (int index2 = 0; index2 < charaList_.Length; ++index2)
				{
					var chara = apdat_.characters_[charaList_[index2]];
					if (chara.body_[0] == i)
					{
						bodyList_[index][1] = chara.gender_;
						break;
					}
				}
			}

			// Characters for the motion preview must be non-null, have a type_ other than 3, have
			// status 0 above zero, and have a first equip image other than -1.
			java.util.Vector useCharas = new java.util.Vector();
			for (int index = 0; index < apdat_.characters_.Length; ++index)
			{
				Character chara = apdat_.characters_[index];
				if (chara == null)
					continue;
				if (chara.type_ == 3)
					continue;
				if (chara.GetStatus(0) <= 0)
					continue;
				if (apdat_.characters_[index].equipImages_ != null && apdat_.characters_[index].equipImages_.Length > 0 && apdat_.characters_[index].equipImages_[0] != -1)
				{
					useCharas.AddElement(new JInteger(index));
				}
			}
			actionCharas_ = apdat_.IntegerVectorToIntAry(useCharas);

			// Items are grouped by GetEquipPosition into four slot lists, and items with position
			// -1 are left out. Slot k of the preview edits equip_[k] using list k.
			java.util.Vector[] useEquips = new java.util.Vector[4];
			for (int index = 0; index < useEquips.Length; index++)
				useEquips[index] = new java.util.Vector();

			for (int index = 0; index < apdat_.itemData_.Length; index++)
			{
				if (apdat_.itemData_[index] == null)
					continue;
				ItemData data = apdat_.itemData_[index];
				if (data.GetEquipPosition() != -1)
					useEquips[data.GetEquipPosition()].AddElement(new JInteger(index));
			}
			actionEquips_ = new int[useEquips.Length][];
			for (int index = 0; index < actionEquips_.Length; index++)
				actionEquips_[index] = apdat_.IntegerVectorToIntAry(useEquips[index]);

			// Copies every character's equip_ so Finish can restore it, because the preview writes
			// selected items straight into the character's equip_. Rows start at -1, and rows for
			// null characters keep that value.
			charaEquipBackup_ = JTool.MakeArray<int[][]>(new int[] { apdat_.characters_.Length, 4 });
			AppData.ArrayInit(charaEquipBackup_, -1);
			for (int index = 0; index < apdat_.characters_.Length; index++)
			{
				if (apdat_.characters_[index] == null) continue;
				Character c = apdat_.characters_[index];
				JSystem.Arraycopy(c.equip_, 0, charaEquipBackup_[index], 0, c.equip_.Length);
			}

			// 構造画像変更データ作成
			var structLists = new java.util.Vector();

			// Structure image lists for mode 1 of the preview. Row 0 is every loaded head image
			// index, and rows 1 and 2 are equipImageData_ entries with replace_ set and resource_
			// 2 or 3. Rows 3 to 6 each get a copy of the remaining entries, led by -1 for no
			// image. Entries with resource_ 0 go nowhere.
			vec = new java.util.Vector();
			for (int index = 0; index < apdat_.resHead_.img.Length; ++index)
			{
				Image img = apdat_.resHead_.img[index];
				if (img == null)
					continue;
				vec.AddElement(new JInteger(index));
			}
			structLists.AddElement(apdat_.IntegerVectorToIntAry(vec));

			java.util.Vector[] v = new java.util.Vector[3] { new java.util.Vector(), new java.util.Vector(), new java.util.Vector() };
			v[2].AddElement(new JInteger(-1));
			for (int index = 0; index < apdat_.equipImageData_.Length; ++index)
			{
				var data = apdat_.equipImageData_[index];
				if (data.resource_ == 0)
					continue;
				if (data.resource_ == 2 && data.replace_)
					v[0].AddElement(new JInteger(index));
				else if (data.resource_ == 3 && data.replace_)
					v[1].AddElement(new JInteger(index));
				else
					v[2].AddElement(new JInteger(index));
			}

			structLists.AddElement(apdat_.IntegerVectorToIntAry(v[0]));
			structLists.AddElement(apdat_.IntegerVectorToIntAry(v[1]));
			structLists.AddElement(apdat_.IntegerVectorToIntAry(v[2]));
			structLists.AddElement(apdat_.IntegerVectorToIntAry(v[2]));
			structLists.AddElement(apdat_.IntegerVectorToIntAry(v[2]));
			structLists.AddElement(apdat_.IntegerVectorToIntAry(v[2]));
			// Seven rows in all; actionStructIndex_ holds one position per row, starting at 0.
			actionStructList_ = new int[structLists.Size()][];
			for (int index = 0; index < actionStructList_.Length; ++index)
				actionStructList_[index] = (int[])structLists.ElementAt(index);
			actionStructIndex_ = new int[actionStructList_.Length];
			AppData.ArrayInit(actionStructIndex_, 0);

			// Needs actionCharas_, actionEquips_, actionStructList_ and actionStructIndex_ built
			// above, since it creates the fighter and positions every index from them.
			ChangeActionCharacter();

			// ダイアログ情報
			talks_ = new Vector();
			// Talk entries from AppData.talks_ come first, marked data_ true and with no speaker.
			for (int index = 0; index < AppData.talks_.Length; index++)
			{
				var talk = new TalkObject();
				talk.chara_ = -1;
				talk.text_ = AppData.talks_[index];
				talk.arg_ = String.Empty;
				talk.data_ = true;
				talks_.Add(talk);
			}

			// Each character's special exec, employ and come texts become entries in the
			// tab-separated form id, type, -1, text, with the character as speaker.
			for (int index = 0; index < apdat_.characters_.Length; index++)
			{
				var chara = apdat_.characters_[index];
				if (chara == null)
					continue;
				if (chara.specialExecTalkText_ != null)
				{
					for (int j = 0; j < chara.specialExecTalkText_.Length; j++)
					{
						TalkObject talk = new TalkObject();
						talk.chara_ = chara.id_;
						talk.text_ = "" + chara.id_ + "\t" + chara.specialExecTalkType_ + "\t" + -1 + "\t" + chara.specialExecTalkText_[j];
						talk.arg_ = "";
						talks_.Add(talk);
					}
				}
				if (chara.specialEmployTalkText_ != null)
				{
					for (int j = 0; j < chara.specialEmployTalkText_.Length; j++)
					{
						TalkObject talk = new TalkObject();
						talk.chara_ = chara.id_;
						talk.text_ = "" + chara.id_ + "\t" + chara.specialEmployTalkType_ + "\t" + -1 + "\t" + chara.specialEmployTalkText_[j];
						talk.arg_ = "";
						talks_.Add(talk);
					}
				}
				if (chara.specialComeTalkText_ != null)
				{
					for (int j = 0; j < chara.specialComeTalkText_.Length; j++)
					{
						TalkObject talk = new TalkObject();
						talk.chara_ = chara.id_;
						talk.text_ = "" + chara.id_ + "\t" + chara.specialComeTalkType_ + "\t" + -1 + "\t" + chara.specialComeTalkText_[j];
						talk.arg_ = "";
						talks_.Add(talk);
					}
				}
			}

			// Lord special talks become one entry per text line; null groups are skipped.
			for (int index = 0; index < apdat_.lordData_.Length; index++)
			{
				var lord = apdat_.lordData_[index];
				if (lord == null)
					continue;
				if (lord.specialTalkText_ != null)
				{
					for (int j = 0; j < lord.specialTalkText_.Length; j++)
					{
						if (lord.specialTalkText_[j] == null)
							continue;
						for (int n = 0; n < lord.specialTalkText_[j].Length; n++)
						{
							TalkObject talk = new TalkObject();
							talk.chara_ = lord.specialTalkChara_[j];
							// With no fixed speaker, the candidates are the lord's join characters
							// plus the first series entry of each soldier type that has a positive
							// ratio.
							if (talk.chara_ == -1)
							{
								var charas = new java.util.Vector();
								for (int m = 0; m < lord.joinCharacters_.Length; m++)
								{
									if (lord.joinCharacters_[m][0] == -1)
										continue;
									charas.Add(apdat_.characters_[lord.joinCharacters_[m][0]]);
								}
								for (int m = 0; m < lord.soldiersChara_.Length; m++)
								{
									if (lord.soldiersChara_[m] == -1)
										continue;
									if (lord.soldiersRatio_[m] <= 0)
										continue;
									charas.Add(Character.seriesTable_[lord.soldiersChara_[m]][0]);
								}
								// Score is ratioValue_, plus 1000 without flag 128, times 100,
								// plus 4, 1, 2 or 3 for soldier type 0 to 3, then divided by 100
								// for type_ 3. Example: ratioValue_ 5 without flag 128 and soldier
								// type 0 gives 100504, and the same character with type_ 3 gives
								// 1005. Only a strictly higher score replaces the speaker, so ties
								// keep the earlier character, and with no candidates the speaker
								// stays -1.
								int max = int.MinValue;
								int speaker = -1;
								for (int m = 0; m < charas.Size(); m++)
								{
									Character chara = (Character)charas.ElementAt(m);
									int score = chara.ratioValue_;
									if (!chara.Check(128))
										score += 1000;
									score *= 100;
									if (chara.GetSoldierType() == 0)
										score += 4;
									if (chara.GetSoldierType() == 1)
										score += 1;
									if (chara.GetSoldierType() == 2)
										score += 2;
									if (chara.GetSoldierType() == 3)
										score += 3;
									if (chara.type_ == 3)
										score /= 100;
									if (max < score)
									{
										max = score;
										speaker = chara.id_;
									}
								}
								talk.chara_ = speaker;
							}
							talk.text_ = "" + talk.chara_ + "\t" + lord.specialTalkType_[j] + "\t" + -1 + "\t" + lord.specialTalkText_[j][n];
							talk.arg_ = "";
							talks_.Add(talk);
						}
					}
				}
			}

			// Builds each key from field 3 onward of the tab-split text. For the entries built
			// above that is the talk text alone, so the same line under different speakers or
			// types counts as one.
			for (int cnt = 0; cnt < talks_.Size(); cnt++)
			{
				TalkObject o = (TalkObject)talks_.ElementAt(cnt);
				var st = StringUtil.Split(o.text_, "\t");
				o.key_ = String.Empty;
				for (int index = 3; index < st.Length; index++)
				{
					o.key_ += st[index];
				}
			}
			// Removes every later entry whose key matches an earlier one, scanning backwards so a
			// removal does not shift positions still to be checked. The first occurrence survives.
			for (int index = 0; index < talks_.Size(); index++)
			{
				TalkObject o = (TalkObject)talks_.ElementAt(index);
				for (int j = talks_.Size() - 1; j >= index + 1; j--)
				{
					TalkObject p = (TalkObject)talks_.ElementAt(j);
					if (o.key_.Equals(p.key_))
					{
						talks_.RemoveElementAt(j);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Menu row under the cursor; the touch value handlers also read and write it.
		/// </summary>
		int select_;
		int state_;
		int frame_;
		/// <summary>
		/// Position in charaList_ shown by the character viewer.
		/// </summary>
		int chara_;
		/// <summary>
		/// Balloon icon index, 0 to 14, shown in its menu row and drawn next to it.
		/// </summary>
		int fukidashi_;
		int[] charaList_;
		int[][] headList_;
		int[][] bodyList_;
		/// <summary>
		/// Remaining menu draws for text_. ShowText sets it to 20, and each main-menu Draw
		/// decrements it.
		/// </summary>
		public int wait_;

		/// <summary>
		/// First visible menu row.
		/// </summary>
		int scrollValue_;
		int select2_;
		bool all_;
		int keyWait_;
		/// <summary>
		/// Position in headList_ for the head and body viewer.
		/// </summary>
		int headIndex_;
		int bodyIndex_;
		int color_;

		/// <summary>
		/// Motion preview state. Each index field points into the array beside it, and
		/// actionEquipIndex_ uses -1 for an empty slot.
		/// </summary>
		int[] actionCharas_;
		int[][] actionEquips_;
		int[] actionBaseMotions_;
		int[] actionActionMotions_;
		int actionSelect_;
		battle.Fighter actionFighter_;
		int actionCharaIndex_;
		int[] actionEquipIndex_;
		int actionBaseIndex_;
		int actionActionIndex_;
		bool actionRun_;
		int[] actionStructIndex_;
		/// <summary>
		/// Rows built in Init; actionStructIndex_ holds the chosen position in each row.
		/// </summary>
		int[][] actionStructList_;
		/// <summary>
		/// Equipment snapshot taken in Init and written back in Finish.
		/// </summary>
		int[][] charaEquipBackup_;
		battle.Fighter pet_;

		/// <summary>
		/// Preview sub-mode. Mode 0 edits character, equipment, posture and motions, and mode 1
		/// edits head and structure images; soft key 11 switches between them.
		/// </summary>
		int mode_;

		/// <summary>
		/// Positions for the talk, news and event check rows. The array is static, so the positions
		/// keep their values when the form is recreated.
		/// </summary>
		static int[] confirm_ = new int[3];

		/// <summary>
		/// Handles one frame of input for the current state and returns true, or the result of
		/// Push, ChangeCurrentForm or Pop when a row opens another form or leaves. Save int 24 is
		/// incremented on every call.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			apdat_.save_.ints[24]++;

			String[][] menu = GetText();
			if (state_ == STATE_MAIN)
			{
				// i counts rows as each branch is tested, so after the chain it equals the number
				// of rows handled and sets the wrap range for select_. Each branch must stay in
				// GetText's order.
				int i = 0;
				if (select_ == i++)
				{
					// Key 65536 lowers and key 262144 raises the selected value, and key 1048576
					// triggers row actions.
					if (canvas_.CheckKeyRepeat(65536))
					{
						// Money changes in steps of 10000 and never goes below 0; it has no upper
						// clamp.
						apdat_.save_.lngs[0] = AppData.ClampMin(apdat_.save_.lngs[0] - 10000, 0);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.save_.lngs[0] += 10000;
					}
				}
				if (select_ == i++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.save_.ints[5] = AppData.ClampMin(apdat_.save_.ints[5] - 1, 0);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						apdat_.save_.ints[5]++;
					}
				}
				if (select_ == i++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						apdat_.save_.ints[6] = AppData.ClampMin(apdat_.save_.ints[6] - 1, 0);
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						// The month stays within 0 to 11 and is shown as 1 to 12.
						apdat_.save_.ints[6] = AppData.ClampMax(apdat_.save_.ints[6] + 1, 11);
					}
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Sets the low 16 bits of save int 11 and sets system save int 11 to 1.
					apdat_.save_.ints[11] |= 0xffff;
					apdat_.sysSave_.ints[11] = 1;
					ShowText(menu[select_][0]);
				}
				// With Config.PTW set, rows 4 and 5 change save int 40 within 1 to 99 and run
				// events 200 to 206. Otherwise those rows open the character viewer and the head
				// and body viewer. GetText gives these rows the same labels in both cases.
				if (bririlin.common.cfg.Config.PTW)
				{
					if (select_ == i++)
					{
						if (canvas_.CheckKeyRepeat(65536))
						{
							apdat_.save_.ints[40] = AppData.ClampMin(apdat_.save_.ints[40] - 1, 1);
						}
						if (canvas_.CheckKeyRepeat(262144))
						{
							apdat_.save_.ints[40] = AppData.ClampMax(apdat_.save_.ints[40] + 1, 99);
						}
					}
					if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
					{
						for (int j = 200; j <= 206; j++)
							apdat_.ExecEvent(j);
						ShowText(menu[select_][0]);
					}
				}
				else
				{
					if (select_ == i++ && canvas_.CheckKeyPulse(1048576) && !MyConfig.DEBUGWINDOW_LITE)
					{
						chara_ = 0;
						state_ = STATE_CHARA;
					}
					if (select_ == i++ && canvas_.CheckKeyPulse(1048576) && !MyConfig.DEBUGWINDOW_LITE)
					{
						state_ = STATE_BODY;
					}
				}
				// Row 6 changes every character whose type_ is not -1 to state 1.
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					for (int index = 0; index < apdat_.characters_.Length; index++)
					{
						if (apdat_.characters_[index].type_ != -1)
							apdat_.characters_[index].ChangeState(1);
					}
					ShowText(menu[select_][0]);
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Row 7 moves chip models with flag 2048 to state 1, ignoring any exception
					// from ChangeState, and gives those also flagged 128 a haveNum_ of 99.
					for (int index = 0; index < apdat_.chipModels_.Length; index++)
					{
						if (apdat_.chipModels_[index] != null && apdat_.chipModels_[index].Check(2048))
						{
							try
							{
								apdat_.chipModels_[index].ChangeState(1);
							}
							catch (Exception) { }
							if (apdat_.chipModels_[index].Check(128))
							{
								apdat_.chipModels_[index].haveNum_ = 99;
							}
						}
					}
					ShowText(menu[select_][0]);
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Row 8 moves items still in state 0 to state 3 and sets every item's stock to
					// 99.
					for (int index = 0; index < apdat_.itemData_.Length; index++)
					{
						ItemData data = apdat_.itemData_[index];
						if (data.state_ == 0)
							data.ChangeState(3);
						data.stock_ = 99;
					}
					ShowText(menu[select_][0]);
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Row 9 moves lords of type 1 to state 2 and lords of types 2 to 4 to state 1,
					// then refreshes world map roads.
					for (int index = 0; index < apdat_.lordData_.Length; index++)
					{
						LordData data = apdat_.lordData_[index];
						if (data.type_ == 1 && data.state_ != 2)
							data.ChangeState(2);
						if (data.type_ == 2 || data.type_ == 3 || data.type_ == 4)
						{
							data.ChangeState(1);
						}
					}
					apdat_.WorldMapRoadUpdate();
					ShowText(menu[select_][0]);
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Row 10 processes every territory not in state 2 or 3. A chip of model 51 is
					// destroyed when its ground model lacks flag 16. A chip with flags 4096 and
					// 262144 is destroyed and model 105 is built at its cell. Any other chip with
					// flag 4096 has its building added to the model tables; when that building's
					// model has flag 2048 and state 0, the chip's model goes to state 1 and event
					// 148 or 149 runs for types 8 and 9 unless already run.
					for (int index = 0; index < apdat_.territoryData_.Length; index++)
					{
						TerritoryData data = apdat_.territoryData_[index];
						if (data.state_ == 3 || data.state_ == 2)
						{
							continue;
						}
						// An exception part way through is logged, and the territory is still set
						// to state 2.
						try
						{
							for (int j = 0; j < data.mapchips_.Size(); ++j)
							{
								game.MapChip mapchip = (game.MapChip)data.mapchips_.ElementAt(j);
								ChipModel model = mapchip.GetModel();
								if (mapchip.GetModelId() == 51)
								{
									if (!apdat_.chipModels_[mapchip.groundModel_].Check(16))
									{
										apdat_.map_.Destruct(mapchip);
									}
								}
								else if (mapchip.Check(4096))
								{
									if (mapchip.Check(262144))
									{
										int xi = mapchip.xi_;
										int yi = mapchip.yi_;
										apdat_.map_.Destruct(mapchip);
										apdat_.map_.Build(105, xi, yi, true);
									}
									else
									{
										game.Building building = mapchip.GetBuilding();
										apdat_.map_.modelTable_[building.model_.id_].AddElement(building);
										apdat_.map_.modelTypeTable_[building.model_.type_].AddElement(building);
										if (building.model_.Check(2048) && building.model_.state_ == 0)
										{
											model.ChangeState(1);
											if (model.type_ == 8 && !apdat_.CheckAlreadyEvent(148))
											{
												apdat_.ExecEvent(148, model.name_ + "\t" + apdat_.itemData_[model.data_[0]].name_);
											}
											if (model.type_ == 9 && !apdat_.CheckAlreadyEvent(149))
											{
												apdat_.ExecEvent(149, model.name_ + "\t" + apdat_.itemData_[model.data_[0]].name_);
											}
										}
									}
								}
							}
						}
						catch (Exception ex)
						{
							Log.Info(ex);
						}
						data.ChangeState(2);
					}
					ShowText(menu[select_][0]);
					// Territory lookup and route costs are recomputed after all territories
					// change, then ResetOffscreen is called on the game form.
					try
					{
						apdat_.map_.UpdateFindTerritory();
						apdat_.map_.UpdateNeighborRouteCost();
					}
					catch (Exception ex)
					{
						Log.Info(ex);
					}
					apdat_.frmGame_.ResetOffscreen();
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Row 11 places the imperial lord at its appear position and writes its id
					// into worldMapLord_, indexed [position_[1]][position_[0]]. It then sets the
					// lord to state 1 and increments event counter 157.
					int[] pos = apdat_.lordImperial_.GetAppearPosition();
					apdat_.lordImperial_.position_ = AppData.ArrayCopy(pos);
					apdat_.worldMapLord_[apdat_.lordImperial_.position_[1]][apdat_.lordImperial_.position_[0]] = apdat_.lordImperial_.id_;
					apdat_.lordImperial_.ChangeState(1);
					apdat_.eventNum_[157]++;
					apdat_.WorldMapRoadUpdate();
					ShowText(menu[select_][0]);
				}
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					// Row 12 clears pending delayed events and runs the same map chip pass as row
					// 10 on territories 2 to 4. Each execsScript_ entry whose first value is 15,
					// in those territories and in event 132, adds a villager using the second
					// value as the character index. Event counters 139, 140 and 132 are
					// incremented, and save int 11 gets bits 0x7d.
					apdat_.delayEvents_.RemoveAllElements();
					for (int j = 2; j <= 4; ++j)
					{
						TerritoryData data = apdat_.territoryData_[j];
						try
						{
							for (int index = 0; index < data.mapchips_.Size(); ++index)
							{
								game.MapChip mapchip = (game.MapChip)data.mapchips_.ElementAt(index);
								ChipModel model = mapchip.GetModel();
								if (mapchip.GetModelId() == 51)
								{
									if (!apdat_.chipModels_[mapchip.groundModel_].Check(16))
									{
										apdat_.map_.Destruct(mapchip);
									}
								}
								else if (mapchip.Check(4096))
								{
									if (mapchip.Check(262144))
									{
										int xi = mapchip.xi_;
										int yi = mapchip.yi_;
										apdat_.map_.Destruct(mapchip);
										apdat_.map_.Build(105, xi, yi, true);
									}
									else
									{
										game.Building building = mapchip.GetBuilding();
										apdat_.map_.modelTable_[building.model_.id_].AddElement(building);
										apdat_.map_.modelTypeTable_[building.model_.type_].AddElement(building);
										if (building.model_.Check(2048) && building.model_.state_ == 0)
										{
											model.ChangeState(1);
											if (model.type_ == 8 && !apdat_.CheckAlreadyEvent(148))
											{
												apdat_.ExecEvent(148, model.name_ + "\t" + apdat_.itemData_[model.data_[0]].name_);
											}
											if (model.type_ == 9 && !apdat_.CheckAlreadyEvent(149))
											{
												apdat_.ExecEvent(149, model.name_ + "\t" + apdat_.itemData_[model.data_[0]].name_);
											}
										}
									}
								}
							}
						}
						catch (Exception ex)
						{
							Log.Info(ex);
						}
						data.ChangeState(2);
						for (int index = 0; index < data.execsScript_.Length; ++index)
						{
							if (data.execsScript_[index][0] == 15)
							{
								apdat_.frmGame_.AppearNewVillager(apdat_.characters_[data.execsScript_[index][1]], true, false);
							}
						}
					}
					apdat_.eventNum_[139]++;
					apdat_.eventNum_[140]++;
					apdat_.eventNum_[132]++;
					for (int index = 0; index < apdat_.eventData_[132].execsScript_.Length; ++index)
					{
						if (apdat_.eventData_[132].execsScript_[index][0] == 15)
						{
							apdat_.frmGame_.AppearNewVillager(apdat_.characters_[apdat_.eventData_[132].execsScript_[index][1]], true, false);
						}
					}
					apdat_.save_.ints[11] |= 0x7d;
					ShowText(menu[select_][0]);
					try
					{
						apdat_.map_.UpdateFindTerritory();
						apdat_.map_.UpdateNeighborRouteCost();
					}
					catch (Exception ex)
					{
						Log.Info(ex);
					}
					apdat_.frmGame_.ResetOffscreen();
				}
				// Row 13 opens the motion preview in mode 0 with soft label 11 shown.
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576) && !MyConfig.DEBUGWINDOW_LITE)
				{
					state_ = STATE_ACTION;
					mode_ = 0;
					SetSoftLabel(AppData.softLabels_[11], AppData.softLabels_[2], null, null);
					ShowText(menu[select_][0]);
				}
				if (select_ == i++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						// Wraps within 0 to 14: from 0, (0 - 1 + 15) % 15 gives 14.
						fukidashi_ = (fukidashi_ - 1 + 15) % 15;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						fukidashi_ = (fukidashi_ + 1 + 15) % 15;
					}
				}
				if (select_ == i++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						// Wraps within the talk count. Pressing key 1048576 pushes a talk form
						// built from the entry's text_ and arg_ and returns its result.
						confirm_[0] = (confirm_[0] - 1 + talks_.Size()) % talks_.Size();
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						confirm_[0] = (confirm_[0] + 1 + talks_.Size()) % talks_.Size();
					}
					if (canvas_.CheckKeyPulse(1048576))
					{
						TalkObject obj = (TalkObject)talks_.ElementAt(confirm_[0]);
						return Push(SubForm.MakeTalkForm(obj.text_, obj.arg_));
					}
				}
				if (select_ == i++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						// Same cycling over newsTitles_; pressing opens the news subform for the
						// chosen index.
						confirm_[1] = (confirm_[1] - 1 + apdat_.newsTitles_.Length) % apdat_.newsTitles_.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						confirm_[1] = (confirm_[1] + 1 + apdat_.newsTitles_.Length) % apdat_.newsTitles_.Length;
					}
					if (canvas_.CheckKeyPulse(1048576))
					{
						return Push(SubForm.MakeNews(confirm_[1], null));
					}
				}
				if (select_ == i++)
				{
					if (canvas_.CheckKeyRepeat(65536))
					{
						confirm_[2] = (confirm_[2] - 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						confirm_[2] = (confirm_[2] + 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length;
					}
					if (canvas_.CheckKeyPulse(1048576))
					{
						return Push(SubForm.MakeEvent(apdat_.eventMsgs_[confirm_[2]], null));
					}
				}
				// The last row switches the form manager to the title form.
				if (select_ == i++ && canvas_.CheckKeyPulse(1048576))
				{
					return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
				}

				// Visible row count. With a game height of 320, (320 - 14) / 14 gives 21 rows.
				int size = (view_.GetGameHeight() - 14) / 14;
				if (canvas_.CheckKeyRepeat(131072))
				{
					// The cursor wraps over the i rows counted above.
					select_ = (select_ - 1 + i) % i;
				}
				if (canvas_.CheckKeyRepeat(524288))
				{
					select_ = (select_ + 1 + i) % i;
				}
				// Scrolls just enough to keep select_ visible. The loop below then pulls the
				// scroll back while rows past the end would show, so a short list starts at row 0.
				if (select_ >= scrollValue_ + size)
					scrollValue_ = select_ - (size - 1);
				if (select_ < scrollValue_)
					scrollValue_ = select_;
				while (scrollValue_ > 0 && GetText().Length < scrollValue_ + size)
					--scrollValue_;

				// Soft key 2 pops this form.
				if (apdat_.IsPushSoftLabel(2))
				{
					return formMan_.Pop();
				}
			}
			else if (state_ == STATE_CHARA && !MyConfig.DEBUGWINDOW_LITE)
			{
				// Character viewer: cycles chara_ through charaList_, and soft key 2 returns to
				// the menu.
				if (canvas_.CheckKeyRepeat(65536))
				{
					chara_ = (chara_ - 1 + charaList_.Length) % charaList_.Length;
				}
				if (canvas_.CheckKeyRepeat(262144))
				{
					chara_ = (chara_ + 1 + charaList_.Length) % charaList_.Length;
				}
				if (apdat_.IsPushSoftLabel(2))
				{
					state_ = STATE_MAIN;
				}
			}
			else if (state_ == STATE_BODY && !MyConfig.DEBUGWINDOW_LITE)
			{
				// Head and body viewer: only the head changes here, and Draw filters the bodies
				// shown by its gender.
				if (canvas_.CheckKeyRepeat(65536))
				{
					headIndex_ = (headIndex_ - 1 + headList_.Length) % headList_.Length;
				}
				if (canvas_.CheckKeyRepeat(262144))
				{
					headIndex_ = (headIndex_ + 1 + headList_.Length) % headList_.Length;
				}
				if (apdat_.IsPushSoftLabel(2))
				{
					state_ = STATE_MAIN;
				}
			}
			else if (state_ == STATE_ACTION && !MyConfig.DEBUGWINDOW_LITE)
			{
				// Motion preview: projectiles move first, then input is read, then the animation
				// advances.
				Character chara = actionFighter_.GetCharacter();
				int armsType = chara.GetArmsType();

				// 遠隔攻撃
				for (int index = flight_.Size() - 1; index >= 0; --index)
				{
					// Iterates backwards so removing an entry does not skip the next one.
					// values[3] is the age that Draw uses to alternate sprites.
					int[] values = (int[])flight_.ElementAt(index);
					FlightData flight = apdat_.flightData_[values[0]];
					values[1] += flight.speed_;
					values[3] += 1;
					if (260 < values[1])
					{
						flight_.RemoveElementAt(index);
					}
				}

				// Frame count before input. If a handler below resets frame_, the check at the end
				// skips the advance for this call, unless frame_ was already 0.
				int frame = actionFighter_.frame_;
				if (mode_ == 0)
				{
					// Mode 0 has nine rows: character, four equipment slots, drawn flag, posture,
					// base motion and played motion.
					if (canvas_.CheckKeyRepeat(131072))
					{
						actionSelect_ = (actionSelect_ - 1 + 9) % 9;
					}
					if (canvas_.CheckKeyRepeat(524288))
					{
						actionSelect_ = (actionSelect_ + 1 + 9) % 9;
					}

					if (actionSelect_ == 0)
					{
						int index = actionCharaIndex_;
						if (canvas_.CheckKeyRepeat(65536))
						{
							actionCharaIndex_ = (actionCharaIndex_ - 1 + actionCharas_.Length) % actionCharas_.Length;
						}
						if (canvas_.CheckKeyRepeat(262144))
						{
							actionCharaIndex_ = (actionCharaIndex_ + 1 + actionCharas_.Length) % actionCharas_.Length;
						}
						// A new character rebuilds the fighter and every dependent index.
						if (index != actionCharaIndex_)
						{
							ChangeActionCharacter();
						}
					}
					else if (actionSelect_ < 5)
					{
						int index = actionSelect_ - 1;
						int index2 = actionEquipIndex_[index];
						if (canvas_.CheckKeyRepeat(65536))
						{
							// Cycles over -1 to length - 1, with -1 meaning no item, by shifting
							// up one, wrapping modulo length + 1 and shifting back. Example with 3
							// items: from -1 the lower key gives (0 - 1 + 4) % 4 - 1 = 2, and from
							// 2 the raise key gives (3 + 1 + 4) % 4 - 1 = -1.
							actionEquipIndex_[index] = (actionEquipIndex_[index] + 1 - 1 + (actionEquips_[index].Length + 1)) % (actionEquips_[index].Length + 1) - 1;
						}
						if (canvas_.CheckKeyRepeat(262144))
						{
							actionEquipIndex_[index] = (actionEquipIndex_[index] + 1 + 1 + (actionEquips_[index].Length + 1)) % (actionEquips_[index].Length + 1) - 1;
						}
						if (index2 != actionEquipIndex_[index])
						{
							// Writes the item into both the fighter and its character, which is
							// why Init backs up equip_ and Finish restores it.
							actionFighter_.equip_[index] = actionFighter_.GetCharacter().equip_[index] = actionEquipIndex_[index] != -1 ? actionEquips_[index][actionEquipIndex_[index]] : -1;
							ChangeActionEquip();
						}
					}
					else if (actionSelect_ == 5)
					{
						if (canvas_.CheckKeyRepeat(65536) || canvas_.CheckKeyRepeat(262144))
						{
							// Toggles fighter flag bit 1, which GetMotion receives and which
							// filters motions 9 to 12, so the motion lists are rebuilt afterwards.
							if (actionFighter_.Check(1))
								actionFighter_.flag_ = BitUtil.Off(actionFighter_.flag_, 1);
							else
								actionFighter_.flag_ = BitUtil.On(actionFighter_.flag_, 1);
							actionRun_ = false;
							actionFighter_.frame_ = 0;
							UpdateActionMotion();
						}
					}
					else if (actionSelect_ == 6)
					{
						// Posture toggles only between 0 and 1. Posture 2 is set and cleared by
						// ChangeActionEquip from the pet.
						if (actionFighter_.posture_ != 2)
						{
							int index = actionFighter_.posture_;
							if (canvas_.CheckKeyRepeat(65536))
							{
								actionFighter_.posture_ = (actionFighter_.posture_ - 1 + 2) % 2;
							}
							if (canvas_.CheckKeyRepeat(262144))
							{
								actionFighter_.posture_ = (actionFighter_.posture_ + 1 + 2) % 2;
							}
							if (index != actionFighter_.posture_)
							{
								actionRun_ = false;
								actionFighter_.frame_ = 0;
								UpdateActionMotion();
							}
						}
					}
					else if (actionSelect_ == 7)
					{
						int index = actionBaseIndex_;
						if (canvas_.CheckKeyRepeat(65536))
						{
							actionBaseIndex_ = (actionBaseIndex_ - 1 + actionBaseMotions_.Length) % actionBaseMotions_.Length;
						}
						if (canvas_.CheckKeyRepeat(262144))
						{
							actionBaseIndex_ = (actionBaseIndex_ + 1 + actionBaseMotions_.Length) % actionBaseMotions_.Length;
						}
						if (index != actionBaseIndex_)
						{
							actionFighter_.frame_ = 0;
						}
					}
					else if (actionSelect_ == 8)
					{
						int index = actionActionIndex_;
						if (canvas_.CheckKeyRepeat(65536))
						{
							actionActionIndex_ = (actionActionIndex_ - 1 + actionActionMotions_.Length) % actionActionMotions_.Length;
						}
						if (canvas_.CheckKeyRepeat(262144))
						{
							actionActionIndex_ = (actionActionIndex_ + 1 + actionActionMotions_.Length) % actionActionMotions_.Length;
						}
						// Changing the played motion stops a running playback, while a base motion
						// change only restarts the frame count.
						if (actionRun_ && actionActionIndex_ != index)
						{
							actionRun_ = false;
							actionFighter_.frame_ = 0;
						}
					}
				}
				else
				{
					// In mode 1 the rows are the structure lists, and changing a position applies
					// its image at once.
					if (canvas_.CheckKeyRepeat(131072))
					{
						actionSelect_ = (actionSelect_ - 1 + actionStructList_.Length) % actionStructList_.Length;
					}
					if (canvas_.CheckKeyRepeat(524288))
					{
						actionSelect_ = (actionSelect_ + 1 + actionStructList_.Length) % actionStructList_.Length;
					}

					int index = actionStructIndex_[actionSelect_];
					if (canvas_.CheckKeyRepeat(65536))
					{
						actionStructIndex_[actionSelect_] = (actionStructIndex_[actionSelect_] - 1 + actionStructList_[actionSelect_].Length) % actionStructList_[actionSelect_].Length;
					}
					if (canvas_.CheckKeyRepeat(262144))
					{
						actionStructIndex_[actionSelect_] = (actionStructIndex_[actionSelect_] + 1 + actionStructList_[actionSelect_].Length) % actionStructList_[actionSelect_].Length;
					}
					if (index != actionStructIndex_[actionSelect_])
					{
						int image = actionStructList_[actionSelect_][actionStructIndex_[actionSelect_]];
						if (actionSelect_ == 0)
						{
							chara.head_ = image;
						}
						else
						{
							// Rows after 0 map to equipImages_[row - 1], and the array grows with
							// -1 padding when too short. Example: row 5 on a 3-element array gives
							// [a, b, c, -1, image]. Finish restores only equip_, not these images
							// or head_.
							int j = actionSelect_ - 1;
							if (j >= chara.equipImages_.Length)
							{
								int[] copy = new int[j + 1];
								AppData.ArrayInit(copy, -1);
								JSystem.Arraycopy(chara.equipImages_, 0, copy, 0, chara.equipImages_.Length);
								chara.equipImages_ = copy;
							}
							chara.equipImages_[j] = image;
						}
						chara.UpdateRenderInfo();
					}
				}

				// Key 1048576 starts playing the selected motion from frame 0.
				if (canvas_.CheckKeyPulse(1048576))
				{
					actionRun_ = true;
					actionFighter_.frame_ = 0;
				}

				// Advances one frame only when no handler changed frame_ during this call.
				if (frame == actionFighter_.frame_)
				{
					++actionFighter_.frame_;
					if (actionRun_)
					{
						int id = actionActionMotions_[actionActionIndex_];

						MotionSetData set = apdat_.motionSetData_[id];
						MotionData motion = apdat_.GetMotion(actionFighter_.GetCharacter(), id, actionFighter_.Check(1));

						int x2 = 0;
						int y2 = 0;
						// When riding, shot origins are offset by the pet body sprite's anchor,
						// values 6 and 7, taken from motion set 3 at the pet's frame.
						if (actionFighter_.posture_ == 2)
						{
							Character pet = actionFighter_.GetCharacter().GetPet();
							int petmot = pet.GetMotionType();
							int seb2 = 3;
							int seb = apdat_.GetRotateBody(apdat_.motionSetData_[seb2].motions_[petmot][0].seb_, 1);
							int f = apdat_.GetBodyFrame(pet, seb2, actionFighter_.frame_, actionFighter_.Check(1), 0);
							int[] bodySprite = apdat_.resBody_.seb[seb].GetSprite(f, 1/* RIDING */);
							x2 = bodySprite[6];
							y2 = bodySprite[7];
						}

						int seb3 = apdat_.GetEquipSeb(chara, 26);

						int oldBodyFrame = apdat_.GetBodyFrame(chara, id, AppData.ClampMin(actionFighter_.frame_ - 1, 0), actionFighter_.Check(1), actionFighter_.posture_);
						int newBodyFrame = apdat_.GetBodyFrame(chara, id, actionFighter_.frame_, actionFighter_.Check(1), actionFighter_.posture_);
						// A projectile spawns on the frame where the body sprite's value 1 becomes
						// -10. Motion 15 spawns nothing. Motions 13 and 14 use flight 1, or the
						// shot of the item in slot 3. Arms types 3 and 4 use the weapon's shot,
						// moved forward by its length and, for flight type 0, by one step of
						// speed.
						if (oldBodyFrame != newBodyFrame)
						{
							int[] spr = apdat_.resBody_.seb[seb3].GetSprite(oldBodyFrame, 0);
							int oldPoint = spr[1];

							spr = apdat_.resBody_.seb[seb3].GetSprite(newBodyFrame, 0);
							int newPoint = spr[1];

							int ix2 = CHARA_X + spr[6] + x2;
							int iy2 = CHARA_Y + spr[7] + y2;

							if (newPoint == -10 && newPoint != oldPoint)
							{
								if (id == 15)
								{
									// ペットの特殊攻撃
								}
								else if (id == 13 || id == 14)
								{
									FlightData flight = apdat_.flightData_[1];
									ItemData item3;
									if (actionFighter_.equip_[3] != -1 && (item3 = apdat_.itemData_[actionFighter_.equip_[3]]).shot_ != -1)
									{
										flight = apdat_.flightData_[item3.shot_];
									}
									flight_.AddElement(new int[] { flight.id_, ix2, iy2, 0, ix2, iy2 });
								}
								else if (armsType == 3 || armsType == 4)
								{
									ItemData item = apdat_.itemData_[actionFighter_.equip_[0]];
									FlightData flight = apdat_.flightData_[item.shot_];
									ix2 += item.length_;
									if (flight.type_ == 0)
									{
										ix2 += flight.speed_;
									}

									flight_.AddElement(new int[] { flight.id_, ix2, iy2, 0, ix2, iy2 });
								}
							}
						}

						// Playback ends after the posture's max frame plus the motion's wait.
						int max = motion.motionMaxFrame_[actionFighter_.posture_] + motion.wait_;
						// Effect frames advance every motionSpeed_ ticks, and an effect starts
						// when the integer quotient changes. Example with speed 3: ticks 5 and 6
						// give 1 and 2, so an effect listed for frame 2 starts on tick 6.
						int oldFrame = AppData.ClampMin(actionFighter_.frame_ - 1, 0) / motion.motionSpeed_[actionFighter_.posture_];
						int newFrame = AppData.ClampMin(actionFighter_.frame_, 0) / motion.motionSpeed_[actionFighter_.posture_];
						if (oldFrame != newFrame && newFrame >= 0 && motion.effectFrames_ != null &&
							motion.effectFrames_[actionFighter_.posture_] != null &&
							newFrame < motion.effectFrames_[actionFighter_.posture_].Length &&
							motion.effectFrames_[actionFighter_.posture_][newFrame].Length > 0)
						{
							int tx = CHARA_X;
							int ty = CHARA_Y;
							if (actionFighter_.posture_ == 2)
							{
								Character pet = actionFighter_.GetCharacter().GetPet();
								int petmot = pet.GetMotionType();
								int seb2 = 3;
								seb3 = apdat_.GetRotateBody(apdat_.motionSetData_[seb2].motions_[petmot][0].seb_, 1);
								int f = apdat_.GetBodyFrame(pet, seb2, actionFighter_.frame_, actionFighter_.Check(1), 0);
								int[] bodySprite = apdat_.resBody_.seb[seb3].GetSprite(f, 1/* RIDING */);
								tx += bodySprite[6];
								ty += bodySprite[7];
							}

							// The effect is shifted forward by the weapon length, if the fighter
							// has a weapon.
							ItemData weapon = actionFighter_.GetEquip(0);
							if (weapon != null)
								tx += weapon.length_;
							effect_.AddElement(new object[] { new int[] { tx, ty, 0, apdat_.GetRotateBody(motion.effectSeb_, 1), motion.effectSpeed_[actionFighter_.posture_] }, motion.effectFrames_[actionFighter_.posture_][newFrame] });
						}

						// At the end, playback stops. Sets with flag 2, and ids 9 and 10, set
						// fighter flag bit 1; ids 11 and 12 clear it. These cases switch the base
						// motion to id 3, except that flag 2 sets keep base motion 19.
						// UpdateActionMotion then rebuilds the lists.
						if (actionFighter_.frame_ >= max)
						{
							actionRun_ = false;
							actionFighter_.frame_ = 0;

							int newIndex = -1;
							if (set.Check(2))
							{
								if (actionBaseMotions_[actionBaseIndex_] != 19)
									newIndex = 3;
								actionFighter_.flag_ |= 1;
							}
							else if (set.id_ == 10 || set.id_ == 9)
							{
								newIndex = 3;
								actionFighter_.flag_ |= 1;
							}
							else if (set.id_ == 12 || set.id_ == 11)
							{
								newIndex = 3;
								actionFighter_.flag_ = BitUtil.Off(actionFighter_.flag_, 1);
							}

							if (newIndex != -1)
							{
								for (int index = 0; index < actionBaseMotions_.Length; index++)
								{
									if (newIndex == actionBaseMotions_[index])
										actionBaseIndex_ = index;
								}
							}

							UpdateActionMotion();
						}
					}
				}

				// Soft key 2 returns to the menu. Soft key 11 toggles mode_ and resets
				// actionSelect_ to 0, because the two modes have different row counts (9 and 7).
				if (apdat_.IsPushSoftLabel(2))
				{
					state_ = STATE_MAIN;
					mode_ = 0;
					SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[2], null, null);
				}
				else if (apdat_.IsPushSoftLabel(11))
				{
					mode_ = (mode_ + 1 + 2) % 2;
					actionSelect_ = 0;
				}
			}

			return true;
		}

		/// <summary>
		/// Sets posture 2 when the character's pet exists with flag 8, and drops posture 2 back to
		/// 0 otherwise. It then stops playback and rebuilds the motion lists before refreshing the
		/// character's render info.
		/// </summary>
		void ChangeActionEquip()
		{
			Character chara = actionFighter_.GetCharacter();
			if (chara.GetPet() != null && chara.GetPet().Check(8))
			{
				actionFighter_.posture_ = 2;
			}
			else if (actionFighter_.posture_ == 2)
			{
				actionFighter_.posture_ = 0;
			}
			actionRun_ = false;
			UpdateActionMotion();

			chara.UpdateRenderInfo();
		}

		/// <summary>
		/// Creates a Fighter with first argument 1 for the selected preview character and matches
		/// each equip slot to its position in actionEquips_, or -1 when not found. It positions the
		/// structure rows on the character's current head and equip images: rows 0 to 2 are clamped
		/// to at least 0, and later rows take Search's result unclamped. It finishes with
		/// ChangeActionEquip and UpdateActionMotion.
		/// </summary>
		void ChangeActionCharacter()
		{
			actionFighter_ = new battle.Fighter(1, actionCharas_[actionCharaIndex_]);
			actionEquipIndex_ = new int[4];
			for (int index = 0; index < actionEquipIndex_.Length; index++)
			{
				actionEquipIndex_[index] = -1;
				for (int index2 = 0; index2 < actionEquips_[index].Length; index2++)
				{
					if (actionFighter_.equip_[index] == actionEquips_[index][index2])
						actionEquipIndex_[index] = index2;
				}
			}
			Character chara = actionFighter_.GetCharacter();

			AppData.ArrayInit(actionStructIndex_, 0);
			actionStructIndex_[0] = AppData.ClampMin(AppData.Search(actionStructList_[0], chara.head_), 0);
			actionStructIndex_[1] = AppData.ClampMin(AppData.Search(actionStructList_[1], chara.equipImages_[0]), 0);
			actionStructIndex_[2] = AppData.ClampMin(AppData.Search(actionStructList_[2], chara.equipImages_[1]), 0);
			// Equip image k maps to structure row k + 1.
			for (int index = 2; index < chara.equipImages_.Length; index++)
			{
				actionStructIndex_[index + 1] = AppData.Search(actionStructList_[index + 1], chara.equipImages_[index]);
			}

			ChangeActionEquip();
			UpdateActionMotion();
		}

		/// <summary>
		/// Rebuilds the base motion list from sets with flag 1 and the played motion list from sets
		/// without it, keeping only motions whose max frame for the current posture is positive. It
		/// tries to keep the previously selected base motion id.
		/// </summary>
		void UpdateActionMotion()
		{
			Character chara = actionFighter_.GetCharacter();
			// On the first call the list is still null, so id 0 is looked for.
			int id = actionBaseMotions_ != null ? actionBaseMotions_[actionBaseIndex_] : 0;

			java.util.Vector vec = new java.util.Vector();
			for (int index = 0; index < apdat_.motionSetData_.Length; index++)
			{
				MotionSetData set = apdat_.motionSetData_[index];
				if (set == null || !set.Check(1))
				{
					continue;
				}
				MotionData motion = apdat_.GetMotion(chara, index, actionFighter_.Check(1));
				if (motion == null || motion.motionMaxFrame_[actionFighter_.posture_] <= 0)
				{
					continue;
				}
				vec.AddElement(new JInteger(index));
			}
			actionBaseMotions_ = apdat_.IntegerVectorToIntAry(vec);
			// If the old id is no longer listed, the first search sets index 3, the repeated
			// search still fails and sets 0, so the base motion falls back to the first entry.
			bool f = false;
			for (int index = 0; index < actionBaseMotions_.Length; index++)
			{
				if (id == actionBaseMotions_[index])
				{
					actionBaseIndex_ = index;
					f = true;
					break;
				}
			}
			if (!f)
			{
				actionBaseIndex_ = 3;
			}

			for (int index = 0; index < actionBaseMotions_.Length; index++)
			{
				if (id == actionBaseMotions_[index])
				{
					actionBaseIndex_ = index;
					f = true;
					break;
				}
			}
			if (!f)
			{
				actionBaseIndex_ = 0;
			}
			for (int index = 0; index < actionBaseMotions_.Length; index++)
			{
				if (id == actionBaseMotions_[index])
				{
					actionBaseIndex_ = index;
					f = true;
					break;
				}
			}

			vec = new java.util.Vector();
			for (int index = 0; index < apdat_.motionSetData_.Length; index++)
			{
				MotionSetData set = apdat_.motionSetData_[index];
				if (set == null || set.Check(1))
				{
					continue;
				}

				// Motions 9 to 12 are filtered by fighter flag bit 1 and CheckBackArms. Motion 9
				// needs neither, 10 needs back arms without the flag, 11 needs the flag without
				// back arms, and 12 needs both.
				if (index == 10 && (actionFighter_.Check(1) || !chara.CheckBackArms()))
					continue;
				if (index == 9 && (actionFighter_.Check(1) || chara.CheckBackArms()))
					continue;
				if (index == 12 && (!actionFighter_.Check(1) || !chara.CheckBackArms()))
					continue;
				if (index == 11 && (!actionFighter_.Check(1) || chara.CheckBackArms()))
					continue;

				MotionData motion = apdat_.GetMotion(chara, index, actionFighter_.Check(1));
				if (motion == null || motion.motionMaxFrame_[actionFighter_.posture_] <= 0)
				{
					continue;
				}
				vec.AddElement(new JInteger(index));
			}
			actionActionMotions_ = apdat_.IntegerVectorToIntAry(vec);
			// Keeps the played index within the new, possibly shorter, list.
			actionActionIndex_ = AppData.ClampMax(actionActionIndex_, actionActionMotions_.Length - 1);
		}

		/// <summary>
		/// Clears the screen to black, then draws the current state. The menu draw also decrements
		/// wait_, and the preview draw advances and removes effects, so Draw carries animation
		/// state too.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);

			var menu = GetText();
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			if (state_ == STATE_MAIN)
			{
				int size = (view_.GetGameHeight() - 14) / 14;
				// Registers a touch scroll bar at the right edge with type 262144, passing the
				// last row index, the visible rows minus one and type 131072. GetTouchValue and
				// SetTouchValue map these types to scrollValue_ and select_.
				surface.GameView.AddTouch(g, 12,
						view_.GetGameWidth() - 10 + 2, 1,
						3, view_.GetGameHeight() - 14 - 2, 262144,
						bririlin.unity.surface.TouchOption.Create(new int[] { GetText().Length - 1, size - 1, 131072 }));
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				for (int i = 0; i < size; i++)
				{
					int index = scrollValue_ + i;
					if (index < menu.Length)
					{
						g.DrawString(menu[index][0], 20, 10 + i * 14);
						g.DrawString(menu[index][1], 120, 10 + i * 14);
						if (select_ == index)
						{
							g.DrawString("○", 5, 10 + i * 14);
						}
						// Each visible row registers a touch area whose type is 131072 combined
						// with its row index.
						surface.GameView.AddTouch(g, 11, 0, 10 + i * 14 - 2,
									view_.GetGameWidth(), 16, 131072 | index);
						// The balloon row is found by its label text, so that text must match
						// GetText exactly.
						if (menu[index][0].Equals("ﾌｷﾀﾞｼ（图标）确认"))
						{
							apdat_.DrawFukidashiOrigin(g, 188, 10 + i * 14 + 17, fukidashi_, 0);
							apdat_.DrawFukidashi(g, 188, 10 + i * 14, fukidashi_, 0);
						}
					}
				}

				// wait_ is decremented on every menu draw, even when no text is pending.
				if (wait_-- > 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 255, 255));
					g.DrawString(text_, 2, view_.GetGameHeight() - 14, 17);
				}
			}
			else if (state_ == STATE_CHARA && !MyConfig.DEBUGWINDOW_LITE)
			{
				// frame_ drives the looping animations of the two viewers.
				frame_ = (frame_ + 1) % int.MaxValue;
				int cha = charaList_[chara_];

				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());

				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString("キャラ  << " + StringUtil.FormatString(JString.ValueOf(chara_), 2) + " >>", 20, 10);
				Character c = apdat_.characters_[cha];
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString(c.name_, 20, 24);
				// Draws the character in four columns of grid row 0, using body sets 3 to 6.
				DrawHuman(g, 0, 0, 3, frame_, c.id_);
				DrawHuman(g, 1, 0, 4, frame_, c.id_);
				DrawHuman(g, 2, 0, 5, frame_, c.id_);
				DrawHuman(g, 3, 0, 6, frame_, c.id_);
			}
			else if (state_ == STATE_BODY && !MyConfig.DEBUGWINDOW_LITE)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());

				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString("頭  << " + StringUtil.FormatString(JString.ValueOf(headIndex_ + 1), 2) + "/" + headList_.Length + " >>", 20, 6);
				g.DrawString("ID[ " + StringUtil.FormatString(JString.ValueOf(headList_[headIndex_][0]), 3) + " ]", 130, 6);

				// Bodies whose known gender differs from the head's are skipped, and -1 on either
				// side matches anything. Eight bodies fill a row, and the next row starts 45
				// pixels lower.
				int gender = headList_[headIndex_][1];

				int x = 0;
				int y = 0;
				for (int index = 0; index < bodyList_.Length; index++)
				{
					int bodyGender = bodyList_[index][1];
					if (gender != -1 && bodyGender != -1 && gender != bodyGender)
					{
						continue;
					}
					DrawHuman(g, 15 + x * 29, 60 + 45 * y, 5, 0, bodyList_[index][0], headList_[headIndex_][0]);
					// Labels each body with its stored value minus 40, so body 45 reads 5.
					apdat_.DrawNumImage(g, 39, bodyList_[index][0] - 40, 15 + x * 29, 60 + 45 * y + 1, 0, 2);
					x++;
					if (x == 8)
					{
						y++;
						x = 0;
					}
				}
			}
			else if (state_ == STATE_ACTION && !MyConfig.DEBUGWINDOW_LITE)
			{
				g.SetColor(149, 245, 255);
				g.FillRect(0, 180, 240, 40);
				g.SetColor(236, 222, 133);
				g.FillRect(0, 220, 240, 20);
				g.SetColor(225, 197, 64);
				g.FillRect(0, 220, 240, 2);

				Character chara = actionFighter_.GetCharacter();
				int type = chara.GetMotionType();
				// Fighter flag bit 1 selects column 1 of the motion set's motions.
				int battleMode = !actionFighter_.Check(1) ? 0 : 1;
				int seb = apdat_.GetEquipSeb(chara, 26);
				int frame = actionFighter_.frame_;
				// Shows the base motion, or the played motion while playback runs.
				int id = actionBaseMotions_[actionBaseIndex_];
				if (actionRun_)
				{
					id = actionActionMotions_[actionActionIndex_];
				}
				MotionSetData set = apdat_.motionSetData_[id];
				MotionData motion = set.motions_[type][battleMode];

				frame = apdat_.GetBodyFrame(chara, set.id_, frame, actionFighter_.Check(1), actionFighter_.posture_);
				int x = CHARA_X;
				int y = CHARA_Y;
				// When riding, the pet is drawn from set 0 for motion 0, from the motion's own set
				// for 1, 2, 5 and 6, or from set 3 otherwise. pet_ receives x, y, seb, frame and
				// pet id, and the rider moves to the pet sprite's anchor.
				if (actionFighter_.posture_ == 2)
				{
					Character pet = actionFighter_.GetCharacter().GetPet();
					int petmot = pet.GetMotionType();
					int seb2 = 3;
					if (id == 0)
						seb2 = 0;
					if (id == 5 || id == 6 || id == 1 || id == 2)
						seb2 = id;
					int petSeb = apdat_.GetRotateBody(apdat_.motionSetData_[seb2].motions_[petmot][0].seb_, 1);
					int f = apdat_.GetBodyFrame(pet, seb2, actionFighter_.frame_, actionFighter_.Check(1), 0);
					actionFighter_.pet_[0] = x;
					actionFighter_.pet_[1] = y;
					actionFighter_.pet_[2] = petSeb;
					actionFighter_.pet_[3] = f;
					actionFighter_.pet_[4] = pet.id_;
					int[] bodySprite = apdat_.resBody_.seb[petSeb].GetSprite(f, 1/* RIDING */);
					x += bodySprite[6];
					y += bodySprite[7];
				}
				apdat_.DrawHuman(g, x, y, seb, frame, chara.id_, 0, -1, -1, actionFighter_.pet_);

				// Projectiles of flight types 1 and 5 alternate between sprite frames 0 and 1 by
				// age.
				for (int index = 0; index < flight_.Size(); index++)
				{
					int[] v = (int[])flight_.ElementAt(index);
					FlightData data = apdat_.flightData_[v[0]];
					frame = 0;
					if (data.type_ == 1 || data.type_ == 5)
						frame = v[3] % 2;
					int[][] sprites = apdat_.resFlight_.seb[data.sebR_].GetSprites(frame);
					for (int index2 = 0; index2 < sprites.Length; index2++)
					{
						apdat_.DrawSebImage(g, v[1], v[2], sprites[index2], apdat_.resFlight_.img[data.image_]);
					}
				}

				// Each effect shows frame pos[2] / pos[4] of its list and is removed once the tick
				// counter passes the last frame. Example: speed 2 over 3 frames shows frames 0, 0,
				// 1, 1, 2, 2 and is removed after the sixth draw.
				for (int index = effect_.Size() - 1; index >= 0; --index)
				{
					object[] obj = (object[])effect_.ElementAt(index);
					int[] pos = (int[])obj[0];
					int[] motions = (int[])obj[1];
					apdat_.resBody_.DrawSeb(g, pos[0], pos[1], pos[3], motions[pos[2] / pos[4]]);
					pos[2]++;
					if (pos[2] / pos[4] >= motions.Length)
						effect_.RemoveElementAt(index);
				}

				if (mode_ == 0)
				{
					string[] ms = new string[] { "キャラ", "\u3000武器", "\u3000頭", "\u3000胴", "\u3000特殊", "抜刀", "姿勢", "基本ﾓｰｼｮﾝ", "再生ﾓｰｼｮﾝ" };
					// Rows are 16 pixels apart; the last row is 4 pixels lower to leave room for
					// the hint below it.
					for (int index = 0; index < 9; index++)
					{
						int i = 6 + index * 16;
						if (index == 8)
							i += 4;
						if (index == actionSelect_)
						{
							g.SetColor(0, 60, 90);
							g.FillRectPoint(19, i - 1, 240, i + 12 + 1);
						}

						g.SetColor(60, 160, 255);
						g.DrawString(ms[index], 20, i);
						g.SetColor(255, 255, 255);
						if (index == 0)
						{
							g.DrawString("" + (actionCharaIndex_ + 1) + "/" + actionCharas_.Length, 100, i, 2);
							g.DrawString(apdat_.characters_[actionCharas_[actionCharaIndex_]].name_, 180, i, 2);
						}
						else if (index < 5)
						{
							int c = index - 1;
							// An empty slot shows 0 of n and ----.
							g.DrawString("" + (actionEquipIndex_[c] + 1) + "/" + actionEquips_[c].Length, 100, i, 2);
							g.DrawString(actionEquipIndex_[c] != -1 ? apdat_.itemData_[actionEquips_[c][actionEquipIndex_[c]]].name_ : "----", 180, i, 2);
						}
						else if (index == 5)
						{
							g.DrawString(!actionFighter_.Check(1) ? "×" : "○", 180, i, 2);
						}
						else if (index == 6)
						{
							String[] p = new string[] { "立ち", "座り", "騎乗" };
							g.DrawString(p[actionFighter_.posture_], 180, i, 2);
						}
						else if (index == 7)
						{
							g.DrawString("" + (actionBaseIndex_ + 1) + "/" + actionBaseMotions_.Length, 100, i, 2);
							g.DrawString(apdat_.motionSetData_[actionBaseMotions_[actionBaseIndex_]].name_, 180, i, 2);
						}
						else if (index == 8)
						{
							g.DrawString("" + (actionActionIndex_ + 1) + "/" + actionActionMotions_.Length, 100, i, 2);
							g.DrawString(apdat_.motionSetData_[actionActionMotions_[actionActionIndex_]].name_, 180, i, 2);
							g.DrawString("決定キーで再生", 120, i + 20, 2);
						}
						if (index == actionSelect_)
						{
							g.DrawString("○", 5, i);
						}
					}
				}
				else
				{
					// Mode 1 lists one row per structure list. Row 0 shows the raw head image
					// index, and other rows show the tag_ of the equipImageData_ entry, or ----
					// for -1.
					int count = actionStructList_.Length;
					string[] menus = new string[count];
					menus[0] = "頭";
					menus[1] = "体";
					menus[2] = "足";
					for (int index = 3; index < menus.Length; index++)
						menus[index] = "追加" + (index - 2);

					for (int index = 0; index < count; index++)
					{
						int i = 6 + index * 16;
						if (index == actionSelect_)
						{
							g.SetColor(0, 60, 90);
							g.FillRectPoint(19, i - 1, 240, i + 12 + 1);
						}

						g.SetColor(60, 160, 255);
						g.DrawString(menus[index], 20, i);
						g.SetColor(255, 255, 255);
						g.DrawString("" + (actionStructIndex_[index] + 1) + "/" + actionStructList_[index].Length, 100, i, 2);
						if (index > 0)
						{
							g.DrawString(actionStructList_[index][actionStructIndex_[index]] != -1 ? apdat_.equipImageData_[actionStructList_[index][actionStructIndex_[index]]].tag_ : "----", 180, i, 2);
						}
						else
						{
							g.DrawString(actionStructList_[index][actionStructIndex_[index]], 180, i, 2);
						}
						if (index == actionSelect_)
						{
							g.DrawString("○", 5, i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws a character in viewer grid cell (xi, yi): columns are 29 pixels apart from x 15,
		/// rows 32 apart from y 70, and the frame is converted by GetBodyFrame.
		/// </summary>
		public void DrawHuman(Graphics g, int xi, int yi, int seb, int frame, int chara)
		{
			apdat_.DrawHuman(g, 15 + xi * 29, 70 + 32 * yi, seb, apdat_.GetBodyFrame(seb, frame), chara, 0, -1, -1);
		}

		/// <summary>
		/// Draws every sprite of body set sebId at frame. A sprite with image id 0 uses image head
		/// from resHead_, ids 10 and above use the body image (body + 10 for body under 100), and
		/// negative ids and 1 to 9 are skipped. Sprite values 2 to 7 give alpha, rotation, two more
		/// draw arguments, and the x and y offsets.
		/// </summary>
		public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int body, int head)
		{
			bririlin.unity.ui.ResourceManager resBody = apdat_.resBody_;
			int[][] sp = resBody.seb[sebId].GetSprites(frame);
			for (int index = 0; index < sp.Length; index++)
			{
				Image[] img = resBody.img;
				int[] s = sp[index];
				int alpha = s[2];
				int rotation = s[3];
				int id = s[1];
				if (id < 0)
					continue;
				if (id == 0)
				{
					img = apdat_.resHead_.img;
					id = head;
				}
				else if (id >= 10)
				{
					id = body;
					if (body < 100)
						id = 10 + body;
					else
						id = body;
				}
				else
					continue;
				g.DrawImage(img[id], x + s[6], y + s[7], alpha, rotation, s[4], s[5]);
			}
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		/// <summary>
		/// Writes the equipment snapshot back into each character's equip_, undoing preview
		/// changes, then clears popup messages.
		/// </summary>
		public override bool Finish()
		{
			base.Finish();

			for (int index = 0; index < apdat_.characters_.Length; index++)
			{
				if (apdat_.characters_[index] == null) continue;
				Character c = apdat_.characters_[index];
				JSystem.Arraycopy(charaEquipBackup_[index], 0, c.equip_, 0, c.equip_.Length);
			}
			apdat_.ClearPopupMessages();

			return true;
		}

		public override bool CheckMainWindow()
		{
			return false;
		}
		/// <summary>
		/// Shows str at the bottom of the menu for the next 20 menu draws.
		/// </summary>
		void ShowText(String str)
		{
			text_ = str;
			wait_ = 20;
		}

		/// <summary>
		/// Masks off the low 16 bits, so a type registered as 131072 combined with a row index
		/// still matches 131072. Example: 131072 | 5 masks to 131072 and returns select_.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			type &= unchecked((int)0xFFFF0000);

			switch (type)
			{
				case 131072:
					return select_;
				case 262144:
					return scrollValue_;
				default:
					return base.GetTouchValue(type, index);
			}
		}

		/// <summary>
		/// Uses the same mask: type 131072 sets select_, 262144 sets scrollValue_, and other types
		/// go to the base class.
		/// </summary>
		public override void SetTouchValue(int type, int value)
		{
			type &= unchecked((int)0xFFFF0000);

			switch (type)
			{
				case 131072:
					select_ = value;
					break;
				case 262144:
					scrollValue_ = value;
					break;
				default:
					base.SetTouchValue(type, value);
					break;
			}
		}
	}
}
