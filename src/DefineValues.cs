using UnityEngine;

/// <summary>
/// These names are shared by the objects that look each other up by name. Renaming one changes
/// which object a name lookup finds. The label fields are mutable statics, not constants; the
/// scene indices are constants, since MasterCore's switch uses them as case labels.
/// </summary>
public static class DefineValues {

  public const int sceneIndexTitle = 1;
  public const int sceneIndexZone = 3;
  public const int sceneIndexBattle = 4;

  public static string labelMasterObject = "obj_master";
  public static string labelInputObject = "obj_input";
  public static string labelBgmObject = "obj_bgm";
  public static string labelMainObject = "obj_main";
  public static string labelFadeInOut = "obj_fadeInOut";
  public static string labelCameraObject = "obj_camera";
  public static string labelCamspots = "obj_camspots";
  public static string labelCamHolder = "cam_holder";
  public static string labelCamMarker = "cam_marker";
  public static string labelRailHolder = "rail_holder";
  public static string labelRailDot = "rail_dot";
  public static string labelPivotHolder = "pivot_holder";
  public static string labelPivotMarker = "pivot_marker";
  public static string labelScenario = "obj_scenario";
  public static string labelNavPlayerObject = "obj_player";
  public static string labelNavPlayerPos = "pos_";
  public static string labelFadeInFadeOut = "obj_fadeInFadeOut";
  public static Color fadeColor = Color.black;
  public static Color spinColor = Color.white;
  /// <summary>
  /// Durations are in seconds. The plain fade takes 0.4 s and the spinner fade-in takes 1.25 s.
  /// </summary>
  public static float fadeDuration = .4f;
  public static float spinDuration = 1.25f;
}
