/*
 * Switches the camera's colour-grading post effect to a death look-up texture when the main hero
 * dies, switches it back on respawn, and grays or restores the HP UI to match. Start loads the
 * texture, finds the component named AmplifyColorBase by its type name, and reaches its LutTexture
 * field through reflection. It then subscribes to the death and respawn events, which OnDestroy
 * unsubscribes. The effect is touched only when the component, the field and the texture were all
 * found.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.CameraController
{
	using System.Reflection;
	using UnityEngine;
	using selneRo.Project.Assets.Scripts.DataManager;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
	using selneRo.Project.Assets.Scripts.GameLogic.Helper;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
	using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
	using xGameUtility;
	using xGameData.Charactor;

	public class CommonLevelCameraController : MonoBehaviour 
	{
		private Behaviour m_postController;
		private FieldInfo m_postLutTexField;
		private Texture2D m_deatTexture;

		#region INTERFACE
		private void Start() 
		{
			m_deatTexture = FS.Load<Texture2D>("PostEffect/dead_post_effect");

			m_postController = gameObject.GetComponent("AmplifyColorBase") as Behaviour;

			if(m_postController != null)
			{
				m_postController.enabled = false;
				// GetField returns null when no public instance field has that name, and a null
				// field turns off the effect path.
				m_postLutTexField = m_postController.GetType().GetField("LutTexture");
			}

			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnActorRespawn);
		}

		private void OnDestroy() 
		{
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACOTR_RESPAWN, _OnActorRespawn);

			m_deatTexture = null;
		}
		#endregion

		private bool _CheckDeadState(DynamicCharactor actor)
		{
			if(!CharactorHelper.IsValid(actor))
			{
				return true;
			}

			// An invalid actor counts as dead; a valid one counts as dead unless it is reliving.
			return !actor.IsReliving;
		}

		#region EVENT
		protected void _OnActorDead(object sender, System.EventArgs e)
		{
			DynamicCharactor actor = sender as DynamicCharactor;
			if(!_CheckCharactorValidate(actor))
			{
				return ;
			}

			if(!_CheckDeadState(actor))
			{
				return ;
			}

			if(m_postController != null  && m_deatTexture != null && m_postLutTexField != null)
			{
				m_postController.enabled = true;

				// Reflection SetValue can throw on a type mismatch. GrayUI is in the same try, so
				// on failure the effect is on but the UI is not grayed.
				try
				{
					m_postLutTexField.SetValue(m_postController, m_deatTexture);
					HPRoot.GrayUI(true);
				}
				catch(System.Exception)
				{
				}
			}
		}

		protected void _OnActorRespawn(object sender, System.EventArgs e)
		{
			DynamicCharactor actor = sender as DynamicCharactor;
			if(!_CheckCharactorValidate(actor))
			{
				return ;
			}

			closePostController();
			// The HP UI is restored even when the post effect could not be set up.
			HPRoot.GrayUI(false);
		}
		private void closePostController()
		{
			if(m_postController != null  && m_deatTexture != null && m_postLutTexField != null)
			{
				m_postController.enabled = false;
				// Clears the texture only while it is still the death texture, so a look-up
				// texture set elsewhere is kept.
				if((Texture)m_postLutTexField.GetValue(m_postController) == m_deatTexture)
				{
					m_postLutTexField.SetValue(m_postController, null);
				}
			}
		}

		protected bool _CheckCharactorValidate(DynamicCharactor actor)
		{
			if(null == actor)
			{
				return false;
			}

			int MainActorID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
			// Only the main hero passes, so other characters' deaths do not tint the camera.
			if(MainActorID != actor.InstanceID)
			{
				return false;
			}

			return true;
		}

		private void _OnBattleEnd(object sender, System.EventArgs e)
		{
			if(m_postController != null && m_deatTexture != null && m_postLutTexField != null)
			{
				try
				{
				}
				catch(System.Exception)
				{
				}
			}
		}
		#endregion
	}
}
