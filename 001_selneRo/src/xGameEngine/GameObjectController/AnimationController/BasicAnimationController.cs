namespace xGameEngine.GameObjectController.AnimationController
{
    public class BasicAnimationController : UnityEngine.MonoBehaviour
    {
    }
}
