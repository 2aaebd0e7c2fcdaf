/*
 * Serializes a player's profile into a hex string and rebuilds it from one. Encode writes the Mac
 * and ready flag into a BaseCons buffer, then toBaseCons appends the IDs, level, head, name,
 * heroes with their equipment, skins and inscription pages. byteToHexStr then turns the bytes into
 * uppercase hex. Decode runs Hex2ByteArr and then fromBuff, which must read the same fields in the
 * same order and widths, reading some values only to move past them. addUserData fills an instance
 * from UserData plus the inscription pages held by InscriptionSystem.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.DataManager.HeroSkins;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class Summoner
    {
        public string Name		= string.Empty;
        public string Mac      = string.Empty;
        public int AccountId    = 0;
        public int Id			= 0;
        public int SrvID        = 0;
        public int Level		= 0;
        public int HeadID     = 0;

        public bool IsReady;    // 准备
        public List<CharHeroData> _heroList;
        public List<int> _listSkins;
        public List<InscriptionPage> _ipList;

        public Summoner() { }

        public Summoner(int nAccountId, int nId, int wSrvID, int nLevel,  int nHeadID, string strName)
        {
            AccountId = nAccountId;
            Id = nId;
            SrvID = wSrvID;
            Level = nLevel;
            HeadID = nHeadID;
            Name = strName;
        }

        public string toString()
        {
            // Returns JSON of the object, not the hex wire form.
            return React.JsonSerializer.Encode(this);
        }

        public void addUserData(UserData ud)
        {
            this.AccountId = ud.accountId;
            this.Id = ud.charId;
            this.SrvID = ud.serverId;
            this.HeadID = ud.charHead;
            this.Name = ud.charName;

            this._heroList = ud.heroDic;
            this._listSkins = ud.GetAllSkins();
            // The pages come from the InscriptionSystem singleton, not from ud.
            this._ipList = TSingleton<InscriptionSystem>.GetInstance().InscriptionPageList;
        }

        public string Encode()
        {
            BaseCons bc = new BaseCons();

            bc.WriteBString(Mac);

            // Written as 1 or 0; fromBuff reads any nonzero byte as ready.
            bc.WriteByte((byte)(IsReady == false? 0 : 1));
            
            this.toBaseCons(bc);

            string outstring = byteToHexStr(bc.mByte,bc.Length);
            return outstring;
        }

        public static Summoner Decode(string str)
        {
            byte[] bytes = Hex2ByteArr(str);
            Summoner sum = new Summoner();
            sum.fromBuff(bytes);
            return sum;
        }

        public void fromBuff(byte[] mByte)
        {
            BaseStructRev bsr = new BaseStructRev(0, 0, null);
       
            bsr.data = mByte;

            this.Mac = bsr.ReadBString();

            this.IsReady = bsr.ReadByte()==0?false:true;
           
            // Matches the placeholder int that toBaseCons writes first; it is read only to
            // advance.
            int test = bsr.ReadInt();

            this.AccountId = bsr.ReadInt();
			this.Id        = bsr.ReadInt();
            this.SrvID     = bsr.ReadShort();
			this.Level     = bsr.ReadInt();
            // These reads pass over the fixed values that toBaseCons writes after Level.
            int test1      = bsr.ReadInt();
            int test2      = bsr.ReadInt();
            int test3      = bsr.ReadInt();
            int test4      = bsr.ReadInt();
            int test5      = bsr.ReadInt();
			this.HeadID    = bsr.ReadInt();
			this.Name      = bsr.ReadBString();

			// Each count is checked against the buffer size before looping. 16 bytes is the
			// smallest hero record: three ints plus its equipment count.
			int nHeroCount = CheckCount(bsr.ReadShort(), 16, mByte.Length);	
			this._heroList = new List<CharHeroData>();
			for(int j = 0; j < nHeroCount; j++)
			{
                int instanceId = bsr.ReadInt();
                int iHeroId = bsr.ReadInt();
                // Holds the i + 1 value that toBaseCons writes; it is read but not kept.
                int iHeroUnique = bsr.ReadInt();
                
                CharHeroData chd = new CharHeroData(iHeroId,instanceId);

                int depotMaxCount = chd.mEquipDepot != null ? chd.mEquipDepot.MaxCount : 0;

                int mCnt = CheckCount(bsr.ReadInt(), 24, mByte.Length);

                // The depot is replaced only when the record lists equipment; with a count of
                // zero, the depot stays as CharHeroData's constructor left it.
                if (mCnt > 0)
                {
                    chd.mEquipDepot = new DepotBag();

                    for (int k = 0; k < mCnt; k++)
                    {
                        int iItemID = bsr.ReadInt();

                        int iInstanceID = bsr.ReadInt();
                        int iCnt = bsr.ReadInt();
                        int slotIndx = bsr.ReadInt();
                        int bagId = bsr.ReadInt();
                        int bagType = bsr.ReadInt();

                        // Only the item ID and count are kept; the instance ID, slot and bag
                        // fields are read to move past them.
                        chd.mEquipDepot.AddProp(iItemID, iCnt);
                    }
                }

                _heroList.Add(chd);
			}
            
			this._listSkins = new List<int>();
			int nSkinCount = CheckCount(bsr.ReadInt(), 12, mByte.Length);	
			for(int i = 0; i < nSkinCount; i++)
			{
				int iID = bsr.ReadInt();
				int iSkinID = bsr.ReadInt();
				int iHID = bsr.ReadInt();
				// Only the first of the three ints is kept, which toBaseCons writes as the skin
				// ID; the other two are looked up again from HeroSkinsDataManager on encode.
				this._listSkins.Add(iID);
			}
            
			this._ipList = new List<InscriptionPage>();
            // 10 bytes is the smallest page: page ID, inscription count and status.
            int nIpageCount = CheckCount(bsr.ReadShort(), 10, mByte.Length);	
			for(int j = 0; j < nIpageCount; j++)
			{
				int iPageID = bsr.ReadInt();
				InscriptionPage ip = new InscriptionPage(iPageID);
				int nICount = CheckCount(bsr.ReadShort(), 10, mByte.Length);

				int[] ids = new int[nICount];

				for(int k = 0; k < nICount; k++)
				{
                    int nItemID = bsr.ReadInt();
                    int nDuration = bsr.ReadInt();
                    ids[k] = nItemID;

                    int nModCount = CheckCount(bsr.ReadShort(), 4, mByte.Length);

                    for (int n = 0; n < nModCount; n++)
                    {
                        int nModID = bsr.ReadInt();
                    }
				}
                // The page is rebuilt from item IDs only; durations and modifier IDs are read and
                // dropped.
                ip.CopyInscriptionPageSetting(ids);
                _ipList.Add(ip);
				int status = bsr.ReadInt();
			}
        }

        private static int CheckCount(int count, int minEntrySize, int bufferLength)
        {
            // The product is computed as a long so a huge count cannot overflow an int. For
            // example, 100 heroes at 16 bytes need 1600 bytes, so a 1000-byte buffer throws
            // FormatException.
            if (count < 0 || (long)count * minEntrySize > bufferLength)
                throw new FormatException("Invalid element count in summoner data: " + count);
            return count;
        }

        public void toBaseCons(BaseCons bc)
        {
            // Placeholder int that fromBuff reads and skips.
            bc.WriteInt(0); // real size

            bc.WriteInt(this.AccountId);
            bc.WriteInt(this.Id);
            bc.WriteShort((short)this.SrvID);
            bc.WriteInt(this.Level);
            bc.WriteInt(0);
            bc.WriteInt(0);
            bc.WriteInt(0);
            bc. WriteInt(0);
            bc.WriteInt(1);
            bc.WriteInt(this.HeadID);
            bc.WriteBString(this.Name);

            // The hero count is written as a 16-bit short, matching ReadShort in fromBuff.
            short heroCount = (short)((this._heroList == null)? 0 : this._heroList.Count);
            bc.WriteShort(heroCount);
            for (int i = 0; i < heroCount; i++)
            {
                CharHeroData hero = this._heroList[i];
                bc.WriteInt(hero.hero_instance_id);
                bc.WriteInt(hero.hero_id);
                bc.WriteInt(i + 1);

                int maxEquipCount = hero.mEquipDepot != null ? hero.mEquipDepot.MaxCount : 0;
                int equipCount = hero.mEquipDepot != null ? hero.mEquipDepot.Count() : 0;

                // The loop below walks all MaxCount slots and writes a six-int record only for
                // slots holding a prop; fromBuff reads as many records as this count says.
                bc.WriteInt(equipCount);
                for (int j = 0; j < maxEquipCount; j++)
                {
                    PlayerBagSlot slot = hero.mEquipDepot.getSlot(j);
                    AbstractProp prop = slot.PropItem; 
                    if (prop != null)
                    {
                        bc.WriteInt(prop.ID);
                        bc.WriteInt(prop.InstanceID);
                        bc.WriteInt(prop.Count);
                        bc.WriteInt(slot.SlotIndex);
                        bc.WriteInt(prop.BagId); 
                        bc.WriteInt(prop.BagType);
                    }
                }
            }

            int skinCount = (this._listSkins == null) ? 0 : this._listSkins.Count;
            bc.WriteInt(skinCount);

            for (int i = 0; i < skinCount; i++)
            {
                int skinid = this._listSkins[i];

                int skintype = 0;
                int herotype = 0;
                HeroSkinsData skindata =  TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(skinid);

                
                // When skin data is missing, a line is logged and zeros are written for skin type
                // and hero ID, so the record still has three ints.
                if (skindata != null)
                {
                    skintype = skindata.SkinType;
                    herotype = skindata.HeroID;
                }
                else
                {
                    TDebug.Log("HeroSkinsDataManager:fail GetDataByID " + skinid);
                }

                bc.WriteInt(skinid);
                bc.WriteInt(skintype);
                bc.WriteInt(herotype);

            }

            List<InscriptionPage> ipclist = this._ipList;
            int ipCount = (ipclist != null) ? ipclist.Count : 0;

            bc.WriteShort((short)ipCount);

            for( int i=0;i< ipCount;i++)
            {
                var ipage = ipclist[i];

                int ipid = ipage.PageID;

                bc.WriteInt(ipid);

                List<CharInscription> idlist = ipage.GetCharInscriptionList();

                short charInscriptionCount = (short)idlist.Count;

                bc.WriteShort(charInscriptionCount);

                for (short j = 0; j < charInscriptionCount; j++)
                {
                    int inscriptionId = idlist[j].ItemID;
                    int nDuration = idlist[j].Duration;

                    BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(inscriptionId);
                    System.Collections.Generic.IList<int> mids = prop.Modifiers();

                    // A null modifier list is written as a count of 0 with no IDs after it.
                    int modiLen = mids != null ? mids.Count : 0;

                    bc.WriteInt(inscriptionId);
                    bc.WriteInt(nDuration);
                    bc.WriteShort((short)modiLen);

                    for(int n=0;n< modiLen;n++)
                    {
                        int modiId = mids[n];
                        bc.WriteInt(modiId);
                    }

                }
                // Status is always written as 0; fromBuff reads it and drops it.
                int status = 0;
                bc.WriteInt(status);
            }
        }
        
        public static byte[] Hex2ByteArr(string newString)
        {
            // Two hex digits make one byte, and an odd trailing character is ignored, so "0A1"
            // gives the single byte 0x0A. Any non-hex pair makes Convert.ToByte throw.
            int len = newString.Length / 2;
            byte[] Bytes = new byte[len];
            for (int i = 0; i < len; i++)   //循环Byte数组
                Bytes[i] = Convert.ToByte(newString.Substring(i * 2, 2), 16);
            return Bytes;
        }

        private static byte[] strToToHexByte(string hexString)
        {
            // Spaces are removed before pairing digits, so "0A 1B" gives 0x0A and 0x1B.
            hexString = hexString.Replace(" ", string.Empty);
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        
        public static string byteToHexStr(byte[] bytes, int len)
        {
            string returnStr = string.Empty;
            if (bytes != null)
            {
                // Only the first len bytes are written, two uppercase digits each, so bytes 0x0A
                // and 0xFF give "0AFF"; a null array gives an empty string.
                for (int i = 0; i < len; i++)
                {
                    returnStr += bytes[i].ToString("X2");//X2相当于PHP中的dechex函数
                }
            }
            return returnStr;
        }
    }
}
