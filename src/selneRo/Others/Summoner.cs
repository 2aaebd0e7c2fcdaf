/*
 * Packs a player's profile, heroes, equipment, skins, inscription pages and weapon ids into a hex
 * string and rebuilds a Summoner from such a string. Encode writes a small uncompressed header
 * (Mac, ready flag, position), then toBaseCons compresses the body built by toBaseConsImp and
 * writes it with its length. Decode turns the hex back into bytes, and fromBuff reads the same
 * header, uncompresses the body and hands it to fromBaseStructRev. The writer and reader must keep
 * exactly the same field order and widths. Each count read from the body is checked by
 * EnsureAvailable before its entries are read.
 */
using System;
using System.Collections.Generic;
using React;
using UnityEngine;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo;

namespace selneRo.Others
{
	[Serializable]
	public class Summoner
	{
		/// <summary>
		/// The order in which toBaseConsImp writes these fields and fromBaseStructRev reads them
		/// sets the wire layout; their order here does not.
		/// </summary>
		public string strName = string.Empty;
		public string strDeviceName = string.Empty;
		public int nClientVersionInfo = 2000300;
		public ushort wMachineNums;
		public int nBattleTeamID;
		public int nBattleTeamHonor;
		public int nSumTmplId = 1;
		public int nSumStatus;
		public int nSuperPower;
		public int nSuperCreditCost;
		public int nPvpHonor;
		public int nHideHonor;
		public byte byTianTiLoseTimes;
		public byte byNormalMatchTianTiTimes;
		public int nPvpTotalTimes;
		public int nPvpWinTimes;
		public int nPvpType;
		public int nCredit;
		public int nCreditVaule;
		public byte bySuperPvpFirstLose;
		public int nChannel;
		public uint dwIP;
		public byte byLastBattleResult;
		public byte byLastBattleResultTianti;
		public uint dwPVPEscapeNums;
		public string strUnionName = string.Empty;
		public int nUionIconID;
		public ushort wUnionVfSrvID;
		public int AccountId;
		public int Id;
		public int SrvID;
		public int Level;
		public int HeadID;
		public int nHeadFrame;
		public int nMatchDelay;
		public bool IsReady;
		public byte byPos;
		public String Name = string.Empty;
		public String Mac = string.Empty;
		
        /// <summary>
        /// These stay null until addUserData or fromBaseStructRev fills them; the writer treats a
        /// null list as a count of zero.
        /// </summary>
        public List<CharHeroData> _heroList = null;
        public List<int> _listSkins = null;
        public List<InscriptionPage> _ipList = null;
        public List<int> _listArms = null;

		public Summoner ()
		{}

		/// <summary>
		/// Only the identity fields are set here; every other field keeps its initializer or
		/// default.
		/// </summary>
		public Summoner (int nAccountId, int  nId, int wSrvID, int  nLevel, int nHeadID, string strName)
		{
			AccountId = nAccountId;
			Id = nId;
			SrvID = wSrvID;
			Level = nLevel;
			HeadID = nHeadID;
			Name = strName;
		}

		public string toString ()
		{
			// Returns this object as JSON text through JsonSerializer; this is separate from the
			// binary hex form made by Encode.
			return JsonSerializer.Encode (this);
		}

		public void addUserData(UserData ud)
		{
			AccountId = ud.accountId;
			Id = ud.charId;
			SrvID = ud.serverId;
			HeadID = ud.charHead;
			Name = ud.charName;

            // This is a reference assignment, so _heroList and ud.heroDic are the same list
            // object, and changes to either show in both.
            _heroList= ud.heroDic;
            _listSkins = ud.GetAllSkins();
			_ipList = xGameUtility.TSingleton<selneRo.GameLogic.Others.InscriptionSystem.InscriptionSystem>.GetInstance().InscriptionPageList;
            // Weapon ids are gathered hero by hero in list order; a hero with a null weapon array
            // adds nothing, and ids shared by several heroes are added once per hero.
            _listArms = new List<int>();
            for (int i = 0; i < _heroList.Count; ++i)
            {
                int heroID = _heroList[i].hero_id;
                int[] weapons = WeaponHelper.GetWeaponsByHeroID(heroID);
                if (weapons != null)
                {
                    for (int j = 0; j < weapons.Length; ++j)
                    {
                        _listArms.Add(weapons[j]);
                    }
                }
            }
		}

		public void saveUserData ()
		{
		}

		public int loadUserData ()
		{
			int iRet = 0;

			return iRet;
		}

        public string Encode()
        {
            // Header layout is a length-prefixed Mac string, one byte that is 1 when ready and 0
            // otherwise, then the position byte; the compressed body follows.
            BaseCons bc = new BaseCons (4096);
            bc.WriteBString(Mac);
            bc.WriteByte((byte)(IsReady ? 1 : 0));
            bc.WriteByte(byPos);
            toBaseCons(bc);
            // Only the bc.Length bytes actually written are turned into hex, two characters per
            // byte, so 300 bytes become a 600-character string.
            return byteToHexStr(bc.mByte , bc.Length);
        }

        public static Summoner Decode(string str)
        {
            // Decode expects the exact hex produced by Encode; the string is read back in
            // two-character pairs.
            byte[] data = Hex2ByteArr(str);
            Summoner smSummoner = new Summoner();
            smSummoner.fromBuff(data);
            return smSummoner;
        }
		
		
		public int fromBuff (byte[] mByte)
		{
			BaseStructRev bsr = new BaseStructRev(0, 0, null);
			// The reader is built without data and then given the decoded bytes, so reading starts
			// at the head of the string's bytes.
			bsr.data = mByte;

			this.Mac = bsr.ReadBString ();
			this.IsReady = bsr.ReadByte()!=0;
			this.byPos = bsr.ReadByte();
			
			// This int is the zero that toBaseCons writes ahead of the length; it is read only to
			// reach the length field.
			int iLengthNoCompress = bsr.ReadInt();
			
			int buffLen = (int)bsr.ReadUnShort();
			// A length larger than the bytes left, for example 500 with 300 remaining, throws
			// FormatException before any bytes are copied.
			EnsureAvailable(bsr, buffLen);
			byte[] buffdata = bsr.ReadBytes(buffLen);
			
			// The unpacked body is written into a fixed 32768-byte buffer, and the inner reader
			// works over that whole buffer.
			int unCompressSize = 32768;
			byte[] newBuffdata = new byte[unCompressSize];
			int retsize = zip.uncompress (buffdata,(int) buffLen, newBuffdata, (int)unCompressSize);
			
			BaseStructRev newbsr = new BaseStructRev(0, 0, null);
			newbsr.data = newBuffdata;

			fromBaseStructRev (newbsr);
			
			// Returns how many bytes of the outer buffer were consumed: the header, the zero int,
			// the length and the compressed bytes.
			return bsr.Position();
		}

		private static void EnsureAvailable (BaseStructRev r, long bytes)
		{
			// The check uses long, so large count-times-size products cannot overflow; for
			// example, with 100 bytes of data, position 90 and a request for 12 bytes, 12 > 10
			// throws.
			if (bytes < 0 || r.data == null || bytes > (long)r.data.Length - r.Position ())
				throw new FormatException ("Summoner data is truncated or malformed.");
		}
		
		public void fromBaseStructRev (BaseStructRev bc)
		{
			// Values read into locals and never stored, here and below, only move the position
			// past fields the writer fills with zeros, fixed values or data this object does not
			// keep, such as the language byte.
			int dummy = bc.ReadInt ();
			wMachineNums = (ushort)bc.ReadUnShort ();
			
			int iVersionInfo = (int)bc.ReadInt ();
			dwIP = (uint)bc.ReadUnInt ();
			byLastBattleResult = (byte)bc.ReadByte ();
			byLastBattleResultTianti = (byte)bc.ReadByte ();
			dwPVPEscapeNums = (uint)bc.ReadUnInt ();

			int dummy_data3 = (int)bc.ReadInt ();

			AccountId = (int)bc.ReadInt ();
			Id = (int)bc.ReadInt ();
			// SrvID travels as a two-byte short, matching the short cast in toBaseConsImp.
			SrvID = (int)bc.ReadShort ();
			Level = (int)bc.ReadInt ();
			nPvpHonor = (int)bc.ReadInt ();
			nPvpTotalTimes = (int)bc.ReadInt ();
			nPvpWinTimes = (int)bc.ReadInt ();
			nHideHonor = (int)bc.ReadInt ();
			byTianTiLoseTimes = (byte)bc.ReadByte ();
			byNormalMatchTianTiTimes = (byte)bc.ReadByte ();
			nSuperCreditCost = (int)bc.ReadInt ();
			nPvpType = (int)bc.ReadInt ();

			nSumTmplId = (int)bc.ReadInt ();
			HeadID = (int)bc.ReadInt ();
			nHeadFrame = (int)bc.ReadInt ();
			nUionIconID = (int)bc.ReadInt ();
			wUnionVfSrvID = (ushort)bc.ReadUnShort ();
			strUnionName = (string)bc.ReadBString ();

			int dummy_data4 = (int)bc.ReadInt ();

			byte btCountry = (byte)bc.ReadByte ();
			nChannel = (int)bc.ReadInt ();
			byte dummy_data5 = (byte)bc.ReadByte ();
			
			Name = (string)bc.ReadBString ();
			strDeviceName = (string)bc.ReadBString ();
			nCredit = (int)bc.ReadInt ();
			nSuperPower = (int)bc.ReadInt ();
			nBattleTeamID = (int)bc.ReadInt ();
			nBattleTeamHonor = (int)bc.ReadInt ();
			nCreditVaule = (int)bc.ReadInt ();
			bySuperPvpFirstLose = (byte)bc.ReadByte ();
			nMatchDelay = (int)bc.ReadInt ();
			nClientVersionInfo = (int)bc.ReadInt ();
			byte dummy6 = (byte)bc.ReadByte ();
			uint leaderBaseIndex = (uint)bc.ReadUnInt ();
			ushort hero_num = (ushort)bc.ReadUnShort ();
			// Each hero needs at least 30 bytes: six ints, the equip count int and the talent
			// count ushort; 5 heroes require 150 bytes left.
			EnsureAvailable(bc, (long)hero_num * 30);
			this._heroList = new List<CharHeroData>();
			for (int i = 0; i < hero_num; ++i)
			{
				int instance_id = bc.ReadInt();
				int hero_id = bc.ReadInt(); 
				int unique_id = bc.ReadInt();
				int dummy_1 = bc.ReadInt();
				int dummy_2 = bc.ReadInt();
				int dummy_3 = bc.ReadInt();
				CharHeroData hdata = new CharHeroData(hero_id, instance_id);
				int old_equip_num = (hdata.mEquipDepot == null) ? 0 : hdata.mEquipDepot.MaxCount;
				int equip_num = bc.ReadInt();
				
				// A zero or negative count reads no entries and leaves mEquipDepot as the
				// CharHeroData constructor set it.
				if(equip_num>0)
				{
					// Each equipment entry is six ints, 24 bytes.
					EnsureAvailable(bc, (long)equip_num * 24);
					hdata.mEquipDepot = new selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag.DepotBag();
					for(int j=0; j<equip_num; j++)
					{
						int equip_id = bc.ReadInt();
						int equip_instance_id = bc.ReadInt();
						int equip_count = bc.ReadInt();
						int slotindex = bc.ReadInt();
						int bagid = bc.ReadInt();
						int bagtype = bc.ReadInt();
						// Only the item id and count reach the new depot; the instance id, slot
						// and bag fields are read to advance the position.
						bool bRtn = hdata.mEquipDepot.AddProp(equip_id, equip_count);
					}
				}
				this._heroList.Add(hdata);
				
				ushort talentEquipNum = (ushort)bc.ReadUnShort();
				for(ushort j=0; j<talentEquipNum; j++)
				{
				}
			}
			// Each skin entry is three ints, 12 bytes, but only the skin id is kept.
			int scount =bc.ReadUnShort ();
			EnsureAvailable(bc, (long)scount * 12);
			this._listSkins = new List<int> ();
			for(int i=0; i<scount; ++i)
			{
				int skin_id = bc.ReadInt();
				int dummy_skin1 = bc.ReadInt();
				int dummy_skin2 = bc.ReadInt(); 
				this._listSkins.Add(skin_id);
			}

            _ipList = new List<InscriptionPage>();
            ushort pageNum = (ushort)bc.ReadUnShort();
            // The minimum size of a page is 10 bytes: its id int, its item count short and the
            // trailing int.
            EnsureAvailable(bc, (long)pageNum * 10);
            for(ushort i = 0; i < pageNum; ++i)
            {
                int page_id = bc.ReadInt();
                InscriptionPage ipage = new InscriptionPage(page_id);
                
                int item_num = bc.ReadShort ();
                // A negative item count such as -1 gives -10, which makes EnsureAvailable throw
                // before the array is allocated.
                EnsureAvailable(bc, (long)item_num * 10);
                int[] inscriptionSettings = new int[item_num];
                for (int j = 0; j < item_num; j++)
                {
                    int item_id = (int)bc.ReadInt();
                    int duration = (int)bc.ReadInt();

                    inscriptionSettings[j] = item_id;

                    int buffnum = bc.ReadShort();
                    // Negative buff counts are clamped to zero for the check, and the loop below
                    // then runs no times.
                    EnsureAvailable(bc, (long)Math.Max(buffnum, 0) * 4);
                    for(short k = 0; k < buffnum; ++k)
                    {
                        int buff_id = bc.ReadInt();
                    }
                }

                // Each rebuilt page receives only the item ids; durations and buff ids are read
                // and dropped.
                ipage.CopyInscriptionPageSetting(inscriptionSettings);
                _ipList.Add(ipage);

                int dummy1 = bc.ReadInt();
            }

            //武器ID
            ushort armNum = (ushort)bc.ReadUnShort();
            // Weapon ids are four bytes each and are read in the order they were written.
            EnsureAvailable(bc, (long)armNum * 4);
            this._listArms = new List<int>();
            for (int i = 0; i < armNum; ++i)
            {
                this._listArms.Add(bc.ReadInt());
            }
		}

		public void toBaseCons (BaseCons bc)
		{
			// The body is built in its own buffer so it can be compressed as a whole before going
			// into bc.
			BaseCons buff = new BaseCons (0, 0, 4096);
		
			this.toBaseConsImp (buff);
		
			int iLengthNotZip = 8192;
			byte[] bytesIn = new byte[iLengthNotZip];
		
			// The compressed form goes into an 8192-byte buffer; retlen is the number of
			// compressed bytes to copy out.
			int retlen = zip.compress (buff.mByte, (int)buff.Length, bytesIn, (int)iLengthNotZip);
		
			int zero_br = 0;
			// fromBuff reads this zero int and ignores it before reading the length.
			bc.WriteInt (zero_br);
	
			// The length is written as a ushort, and fromBuff reads exactly this many bytes before
			// uncompressing.
			bc.WriteUnshort ((ushort)retlen);
			bc.WriteFixedData (bytesIn, retlen);
		}


		private void toBaseConsImp (BaseCons bc)
		{
			int zero_dummy_1 = 0;
			bc.WriteInt (zero_dummy_1);
			bc.WriteUnshort (wMachineNums);
			// One zero int is written per counted slot after the ushort count.
			for (int i = 0; i < wMachineNums; i++) {
				int zero_dummy_2 = 0;
				bc.WriteInt (zero_dummy_2);
			}
			
			// A fixed version value goes here and the reader discards it; nClientVersionInfo is
			// written separately further down.
			int iVersionInfo = 2030;
			bc.WriteInt (iVersionInfo);
			bc.WriteUint (dwIP);
			bc.WriteByte (byLastBattleResult);
			bc.WriteByte (byLastBattleResultTianti);
			bc.WriteUint (dwPVPEscapeNums);
			
			int zero_dummy_3 = 0;
			bc.WriteInt (zero_dummy_3); // dummy_data3
			
			bc.WriteInt (AccountId);
			bc.WriteInt (Id);
			bc.WriteShort ((short)SrvID);
			bc.WriteInt (Level);
			bc.WriteInt (nPvpHonor);
			bc.WriteInt (nPvpTotalTimes);
			bc.WriteInt (nPvpWinTimes);
			bc.WriteInt (nHideHonor);
			bc.WriteByte (byTianTiLoseTimes);
			bc.WriteByte (byNormalMatchTianTiTimes);
			bc.WriteInt (nSuperCreditCost);
			bc.WriteInt (nPvpType);
			
			bc.WriteInt (nSumTmplId);
			bc.WriteInt (HeadID);
			bc.WriteInt (nHeadFrame);
			bc.WriteInt (nUionIconID);
			bc.WriteUnshort (wUnionVfSrvID);
			bc.WriteBString (strUnionName);
			
			int zero_dummy_4 = 0;
			bc.WriteInt (zero_dummy_4); // dummy_data4 
			
			// The current language id, cast to one byte, fills the slot the reader reads into
			// btCountry and drops.
			byte btCountry = (byte)xGameUtility.TSingleton<LanguageManager>.GetInstance ().GetCurLanguageId ();
			bc.WriteByte (btCountry);
			
			int zero_dummy_5 = 0;
			// Zero is written in place of nChannel, so a Summoner decoded from this output has
			// nChannel set to 0.
			bc.WriteInt (zero_dummy_5); // nChannel 
			
			byte zero_dummy_6 = 0;
			bc.WriteByte (zero_dummy_6); // dummy_data5 

			bc.WriteBString (Name);
			bc.WriteBString (strDeviceName);

			bc.WriteInt (nCredit);
			bc.WriteInt (nSuperPower);
			bc.WriteInt (nBattleTeamID);
			bc.WriteInt (nBattleTeamHonor);
			bc.WriteInt (nCreditVaule);
			bc.WriteByte (bySuperPvpFirstLose);
			bc.WriteInt (nMatchDelay);
			bc.WriteInt (nClientVersionInfo);
			byte byFlag = 0;
			bc.WriteByte (byFlag);
			uint camp_id = 123456;
			bc.WriteUint (camp_id);
			
			// The hero count is cast to short, and the reader reads it back as an unsigned short.
			short hero_num = (short)((_heroList == null) ? 0 : _heroList.Count);
			bc.WriteShort ((short)hero_num);
			for (int i = 0; i < hero_num; ++i) {
				CharHeroData hdata = _heroList [i];
				bc.WriteInt (hdata.hero_instance_id);
				bc.WriteInt (hdata.hero_id);
				// The unique id is the position plus one, so the third hero gets 3; the reader
				// discards it.
				bc.WriteInt (i + 1);/// hero_unique_id
				
				int dummy_1 = 0;
				bc.WriteInt (dummy_1);
				int dummy_2 = 0;
				bc.WriteInt (dummy_2);
				int dummy_3 = 0;
				bc.WriteInt (dummy_3);
				int old_equip_num = (hdata.mEquipDepot == null) ? 0 : hdata.mEquipDepot.MaxCount;
				// equip_num is the depot's Count(), while the loop below visits all MaxCount slots
				// and writes only the filled ones; the reader expects exactly equip_num entries of
				// six ints.
				int equip_num = (hdata.mEquipDepot == null) ? 0 : hdata.mEquipDepot.Count ();
				
				bc.WriteInt (equip_num);
				for (int j = 0; j < old_equip_num; ++j) {
					selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBagSlot slot = hdata.mEquipDepot.getSlot (j);
					AbstractProp equip = slot.PropItem;
					if (equip == null)
						continue;
					bc.WriteInt (equip.ID);
					bc.WriteInt (equip.InstanceID);
					bc.WriteInt (equip.Count);
					bc.WriteInt (slot.SlotIndex);
					bc.WriteInt (equip.BagId);
					bc.WriteInt (equip.BagType);
				}

                // Always zero here, so the talent equipment section of each hero carries no
                // entries.
                ushort talentEquipNum = (ushort)0;
                bc.WriteUnshort(talentEquipNum);//添加英灵装备
			}
			
			//load the skin info
			int scount = _listSkins == null ? 0 : _listSkins.Count;
			bc.WriteShort((short)scount);
			for (int i = 0; i < scount; ++i)
			{
				int skinId = _listSkins[i];
				int nSkinType = 0;
				int nHeroId = 0;
				// When the skin has no table entry, its type and hero id go out as zero and the
				// skin id is still written.
				selneRo.DataManager.HeroSkins.HeroSkinsData skinData = xGameUtility.TSingleton<selneRo.DataManager.HeroSkins.HeroSkinsDataManager>.GetInstance().GetDataByID(skinId);
				if (skinData != null)
				{
					nSkinType = skinData.SkinType;
					nHeroId = skinData.HeroID;
				}

				bc.WriteInt(skinId);
				bc.WriteInt(nSkinType);
				bc.WriteInt(nHeroId);
			}

            var ips = _ipList;
            int inscriptionPageCount = ips != null ? ips.Count : 0;
            // Page and item counts are written as shorts; fromBaseStructRev reads the page count
            // as unsigned and the item count as signed.
            bc.WriteShort((short)inscriptionPageCount);
            for (int i = 0; i < inscriptionPageCount; i++)
            {
                InscriptionPage ip = ips[i];
                int ipId = ip.PageID;
                bc.WriteInt(ipId);

                var cinList = ip.GetCharInscriptionList();
                short itemNum = (short)cinList.Count;
                bc.WriteShort(itemNum);
                for (short j = 0; j < itemNum; j++)
                {
                    int itemId = cinList[j].ItemID;
                    int duration = cinList[j].Duration;

                    var item = xGameUtility.TSingleton<BattlePropManager>.GetInstance().GetData(itemId);
                    // The buff ids written for an item come from its BattleProp modifiers; a null
                    // list is written as a count of zero.
                    var buffList = item.Modifiers();
                    int buffNum = (buffList != null) ? buffList.Count : 0;

                    bc.WriteInt(itemId);
                    bc.WriteInt(duration);
                    bc.WriteShort((short)buffNum);
                    for (int k = 0; k < buffNum; k++)
                    {
                        int buff_id = buffList[k];
                        bc.WriteInt(buff_id);
                    }
                }

                // This trailing int closes each page and is what fromBaseStructRev reads into
                // dummy1.
                int dummy1 = 0;
                bc.WriteInt(dummy1);
            }

            // The weapon list ends the body; its ushort count is checked on read at four bytes per
            // id.
            ushort armNum = (ushort)((_listArms == null) ? 0 : _listArms.Count);
            bc.WriteUnshort(armNum);
            for (int i = 0; i < armNum; ++i)
            {
                int armId = _listArms[i];
                bc.WriteInt(armId);
            }
		}

		public static byte[] Hex2ByteArr (string newString)
		{
			// Characters are taken in pairs, and an odd trailing character is ignored, so "0A1"
			// yields the single byte 0x0A; a pair that is not hex makes Convert.ToByte throw.
			int byteLength = newString.Length / 2;
			byte[] returnBytes = new byte[byteLength];
			
			for (int i = 0; i < byteLength; ++i) {
				returnBytes [i] = System.Convert.ToByte (newString.Substring (i * 2, 2), 16);
			}
			
			return returnBytes;
		}
		
		private static byte[] strToToHexByte (string hexString)
		{
			hexString = hexString.Replace (" ", "");
			if ((hexString.Length % 2) != 0) {
				hexString += " ";
			}
			byte[] returnBytes = new byte[hexString.Length / 2];
			
			for (int i = 0; i < returnBytes.Length; i++) {
				returnBytes [i] = Convert.ToByte (hexString.Substring (i * 2, 2), 16);
			}
			
			return returnBytes;
		}
		
		public static string byteToHexStr (byte[] bytes, int len)
		{
			// Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF"; a null
			// array returns an empty string, and only the first len bytes are used.
			string sTemp = string.Empty;
			if (bytes != null) {
				for (int i = 0; i < len; i++)
					sTemp += bytes [i].ToString ("X2");
			}
			
			return sTemp;
		}
	}
}
