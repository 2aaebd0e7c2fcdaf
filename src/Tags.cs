/*
 * Collects the tag strings used across scenes as compile-time constants, so objects are compared
 * or found by tag without repeated literals; the class derives from MonoBehaviour but adds no
 * behaviour.
 */
using UnityEngine;

public class Tags : MonoBehaviour {
    public const string mainCamera = "MainCamera";
    public const string player = "Player";
    public const string alarm = "Alarm";
    public const string siren = "Siren";
    public const string gameController = "GameController";   //每个场景都必须有的监控脚本
    public const string mainLight = "MainLight";
    public const string fader = "Fader";

    //平台用
    public const string enemy = "Enemy";

    /// <summary>
    /// Maps to Unity's built-in Respawn tag.
    /// </summary>
    public const string spawn = "Respawn";

    //用于判断交互草的标记
    public const string level_grass = "LevellGrass";
    
    //用于判断是否播放完影片了，然后退出到游戏大厅
    public const string endCamera = "EndCamera";

    //用于切换质量的标记
    public const string highQuality = "HighQuality";
    public const string fogCamera = "Fow";
    public const string river = "River";
}
