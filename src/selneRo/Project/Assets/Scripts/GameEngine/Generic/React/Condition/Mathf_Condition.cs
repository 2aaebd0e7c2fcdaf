/*
 * A condition that reads two integer attributes, ValueType_1 and ValueType_2, from the dynamic
 * data of the actor or its current enemy, combines them with Calmethod into one float, and tests
 * that result against Value with Comparemethod. Every comparison is written with Value on the
 * left, so Greater means the combined result is greater than Value. An attribute that cannot be
 * read disables the node, while a missing enemy only fails the current evaluation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("属性比对计算方法")]
    public class Mathf_Condition : BaseActorNode
    {
        [ReactVar]
        public float Value;
        [ReactVar]
        public bool CheckEnmey;
        public CompareMethod Comparemethod;
        /// <summary>
        /// The character whose attributes are read, chosen anew in each evaluation.
        /// </summary>
        private DynamicCharactor CurActor;
        private int iAttribute1 = 0;
        private int iAttribute2 = 0;
        /// <summary>
        /// Combined result of the two attributes; reset to zero before each calculation.
        /// </summary>
        private float ValueType_4 = 0;
        /// <summary>
        /// Attribute IDs passed to DynamicData.GetValue; both default to ACTORDATA_ATK_PHY.
        /// </summary>
        public int ValueType_1 = (int)EACTORDATA.ACTORDATA_ATK_PHY;
        public int ValueType_2 = (int)EACTORDATA.ACTORDATA_ATK_PHY;
        /// <summary>
        /// Any value other than ADD, SUM or MUL falls through to division; DIV is the default.
        /// </summary>
        public CalMothod Calmethod = CalMothod.DIV;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if ((0 == m_actorID))
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            iAttribute1 = 0;
            iAttribute2 = 0;


            // When CheckEnmey is set and there is no enemy, the final else branch fails the
            // evaluation.
            if (CheckEnmey && null != m_actor.CurrentEnemy)
            {
                CurActor = m_actor.CurrentEnemy;
            }
            else if (CheckEnmey == false)
            {
                CurActor = m_actor;
            }
            else
            {
                yield return NodeResult.Failure;
            }

            // An attribute type that can't be read logs a warning naming that type and disables
            // the node.
            if (!CurActor.DynamicData.GetValue(ValueType_1, out iAttribute1))
            {
                DevDebug.LogWarning(string.Format("{0} Behaviour error can not find data type {1}", GetType().Name, (EACTORDATA)ValueType_1));
                enabled = false;
                yield return NodeResult.Failure;
            }
            // The second attribute fails the same way, but without a warning.
            if (!CurActor.DynamicData.GetValue(ValueType_2, out iAttribute2))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            ValueType_4 = 0;

            if (Calmethod == CalMothod.ADD)
            {
                ValueType_4 = iAttribute1 + iAttribute2;
            }
            else if (Calmethod == CalMothod.SUM)
            {
                // SUM subtracts the second attribute from the first; e.g. 120 and 20 give 100.
                ValueType_4 = iAttribute1 - iAttribute2;
            }
            else if (Calmethod == CalMothod.MUL)
            {
                // The multiplication is done in integers before the result is stored as a float.
                ValueType_4 = iAttribute1 * iAttribute2;
            }
            else
            {
                // Both operands are converted to float first, so 7 and 2 give 3.5; a second
                // attribute of 0 gives infinity or NaN under float rules instead of throwing.
                ValueType_4 = ((float)iAttribute1) / ((float)iAttribute2);
            }

            if (Comparemethod == CompareMethod.Equal)
            {
                // Equal is exact float equality between Value and the result.
                yield return (Value != ValueType_4) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (Comparemethod == CompareMethod.Greater)
            {
                // Greater succeeds when Value < result; e.g. result 3.5 with Value 3 succeeds.
                yield return !(Value < ValueType_4) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (Comparemethod == CompareMethod.GreaterEqual)
            {
                yield return !(Value <= ValueType_4) ? NodeResult.Failure : NodeResult.Success;

            }
            else if (Comparemethod == CompareMethod.Less)
            {
                yield return !(Value > ValueType_4) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (Comparemethod == CompareMethod.LessEqual)
            {
                yield return !(Value >= ValueType_4) ? NodeResult.Failure : NodeResult.Success;
            }
        }

        override public string ToString()
        {
            // Arguments fill the placeholders out of order: {5} is the side, {0} and {2} are the
            // attribute IDs, and {1} is the calculation method.
            return string.Format("[Condition] {5}{0} {1} {2}的值与 {3}相比是否{4}",
                ValueType_1, Calmethod, ValueType_2, Value, Comparemethod, CheckEnmey ? "敌人" : "自己");
        }
    }
}
