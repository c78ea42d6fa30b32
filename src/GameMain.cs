/*
 * Bootstraps the game. Awake initializes touch input, game data, level data, the object pool, UI
 * and the game and battle services, then the platform, vibration, logging, ranking, Facebook ads
 * and AppsFlyer services. Start attaches GameMap, wires it to the cylinder group found by name and
 * shows the start UI.
 */
using UnityEngine;
public class GameMain : MonoBehaviour {

    private const string CYLINDER_GROUP_NAME = "CylinederGroup";

    private void Awake() {
        TouchUtil.Init();
        APP.GameData.Initialize();
        APP.LevelDataManager.Initizlize();
        APP.ResourceManager.InitObjectPool();
        APP.UIManager.Initizlize();
        APP.GameService.Initizlize();
        APP.BattleService.Initizlize();

        APP.PlatformService.Initizlize();
        APP.VibrateService.Initizlize();
        APP.BILogService.Initizlize();
        APP.RankingService.Initizlize();
        APP.FaceBookAdsService.Initizlize();
        APP.AppsFlyService.Initizlize();
    }

    private void Start() {
        // GameObject.Find returns null when no active object has this name, and GameMap would then
        // get a null group.
        gameObject.AddComponent<GameMap>().cylinederGroup = GameObject.Find(CYLINDER_GROUP_NAME);

        APP.UIManager.ShowUI("UIGameStart", true);
        APP.UIManager.ShowUI("UIMainBtns");
        APP.UIManager.ShowUI("UIGameProgress");
    }
}
