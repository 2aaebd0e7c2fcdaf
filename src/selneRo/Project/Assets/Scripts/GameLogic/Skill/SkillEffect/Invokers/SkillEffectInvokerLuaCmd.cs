/*
 * Applies a buff to each target of a skill effect and keeps an embedded UniLua state for the
 * script named at construction. The constructor runs InitLua, which executes the script file,
 * requires it to return a table, and stores that table's "awake" function in the Lua registry.
 * Awake later calls the stored function through CallMethod, under a traceback handler. Load errors
 * throw from the constructor, while errors raised inside awake are only logged.
 */
using System;
using UnityEngine;
using UniLua;
using ILuaState = UniLua.ILuaState;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class SkillEffectInvokerLuaCmd : SkillEffectInvokerCmd
    {
        /// <summary>
        /// Created once by InitLua; later calls see it set and skip loading.
        /// </summary>
        private ILuaState Lua;
        /// <summary>
        /// Registry reference to the script's awake function, filled by StoreMethod.
        /// </summary>
        private int AwakeRef;
        public string LuaScriptFile = string.Empty;

        public SkillEffectInvokerLuaCmd(string sLua)
        {
            this.LuaScriptFile = sLua;
            this.InitLua();
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // A missing raiser throws. An empty target list returns false before any buff is added
            // or the base class runs.
            if(param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            // At most MaxCounter targets get a buff, taken from the front of the list: 5 targets
            // with MaxCounter 3 buff the first three.
            for(int i = 0, count = Math.Min(param.listTarget.Count, data.MaxCounter); i < count; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data,
                                                    param.EffectIntanceID, 
                                                    param.raiser.InstanceID, 
                                                    param.listTarget[i].InstanceID,
                                                    param.SkillSourceType,
                                                    param.SkillIntanceID);
                TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType,param.raiser.TeamID, buffParam);
            }            
               
            return base._CmplEffect(data,param);
        }

        public void InitLua()
        {
            if (this.Lua == null)
            {
                this.Lua = LuaAPI.NewState();
                this.Lua.L_OpenLibs();

                // On success L_DoFile leaves the chunk's return value on the stack. On failure it
                // leaves the error message on top, which becomes the exception text.
                ThreadStatus ret = this.Lua.L_DoFile(LuaScriptFile);
                if (ret != ThreadStatus.LUA_OK)
                {
                    throw new Exception(this.Lua.ToString(-1));
                }

                if (!this.Lua.IsTable(-1))
                {
                    throw new Exception("framework main's return value is not a table");
                }

                this.AwakeRef = this.StoreMethod("awake");
                // L_Ref in StoreMethod pops the function, so this pop removes the module table and
                // leaves the stack as it was before loading.
                this.Lua.Pop(1);
                Debug.Log("Lua Init Done");
            }
        }


        public void Awake()                          
        {                                            
            Debug.Log("LuaScriptController Awake");
            this.InitLua();                
            this.CallMethod(this.AwakeRef);
        }


        int StoreMethod(string name)                              
        {
            // Get method from lua module table and put it into registry table
            // Returns method's reference. This reference can be used with CallMethod to fast method call
            this.Lua.GetField(-1, name);
            if (!this.Lua.IsFunction(-1))
                throw new Exception(String.Format("method {0} not found!", name));
            return this.Lua.L_Ref(LuaDef.LUA_REGISTRYINDEX);
        }                                            

        void CallMethod(int funcRef)                               
        {                                            
            // Call function which stored in registry table at index funcRef
            this.Lua.RawGetI(LuaDef.LUA_REGISTRYINDEX, funcRef);

            // The function's stack slot becomes the handler slot: Insert moves the traceback
            // function below the called function so PCall can use it as the message handler.
            int tracebackIndex = this.Lua.GetTop();
                                                     
            this.Lua.PushCSharpFunction(Traceback);
            this.Lua.Insert(tracebackIndex);

            ThreadStatus err = this.Lua.PCall(0, 0, tracebackIndex);
            if (err != ThreadStatus.LUA_OK)
            {
                // On failure, the value on top is the handler's result: the message with a
                // traceback appended.
                UnityEngine.Debug.LogError(this.Lua.ToString(-1));
            }

            // Removes the handler after the call.
            this.Lua.Remove(tracebackIndex);
        }                                            

        static int Traceback(ILuaState lua)              
        {                                            
	        // This function will called when runtime exception occured 
	        var msg = lua.ToString(1);
	        // A string error gets a traceback from level 1 pushed after it. A non-string, non-nil
	        // error is converted through its __tostring metamethod, or replaced by fixed text when
	        // it has none.
	        if (msg != null) {
		        lua.L_Traceback(lua, msg, 1);
	        }
	        else if (!lua.IsNoneOrNil(1)) {
		        // Is there a non-string error object?
		        if (!lua.L_CallMeta(1, "__tostring")) {
			        lua.PushString("(no error message)");
		        }
	        }
	        // The top value, whichever branch pushed it, is what PCall reports as the error.
	        return 1;
        }                                            
    }
}
