/// <summary>
/// One entry point for the game's data, services and managers; each service or manager is found or made
/// through its GetInstance().
/// </summary>
public static class APP
{
    /// <summary>
    /// Created once when APP is first used and shared by every caller; unlike the others, it is not
    /// fetched through GetInstance.
    /// </summary>
    public static GameData GameData { get; } = new GameData();

    /// <summary>
    /// Each property calls GetInstance on every access and stores nothing here, so callers get
    /// whatever instance GetInstance returns at that moment.
    /// </summary>
    public static EventManager EventManager => EventManager.GetInstance();
    public static StorageManager StorageManager => StorageManager.GetInstance();
    public static LevelDataManager LevelDataManager => LevelDataManager.GetInstance();
    public static ResourceManager ResourceManager => ResourceManager.GetInstance();
    public static UIManager UIManager => UIManager.GetInstance();

    public static GameService GameService => GameService.GetInstance();
    public static BattleService BattleService => BattleService.GetInstance();
    public static MapService MapService => MapService.GetInstance();
    public static CameraService CameraService => CameraService.GetInstance();
    public static PlatformService PlatformService => PlatformService.GetInstance();
    public static VibrateService VibrateService => VibrateService.GetInstance();
    public static BILogService BILogService => BILogService.GetInstance();
    public static RankingService RankingService => RankingService.GetInstance();
    public static FaceBookAdsService FaceBookAdsService => FaceBookAdsService.GetInstance();
    public static AppsFlyService AppsFlyService => AppsFlyService.GetInstance();
}
