namespace BelmeDor
{
    //面板名称，也是 Resources/UI 下的预设名
    public enum PanelName
    {
        MainPanel,
        ChoseRoundPanel,
        FishGamePanel,
        JetGamePanel,
        AlientGamePanel,
        AlientEndPanel,
        UFOGamePanel,
        CompletePopPanel,
        QuitPanel
    }

    //游戏名称
    public enum GameName
    {
        Main,
        FishCapture,
        JetWar,
        AlientShoot,
        UFOShoot
    }

    //标签
    public enum Tags
    {
        Enemy,
        Player,
        Wall,
        Bullet,
        EnemyBullet,
        TempPool
    }

    //AI状态
    public enum AIState
    {
        NONE,
        MOVEAROUND,
        MOVERANDOWM,
        ATTACK
    }

    /// <summary>
    /// Download state of an external game as GameFactory.getDownloadStatus reports it. 0 (none) is
    /// what it reports off the phone.
    /// </summary>
    public enum eDownloadStatus
    {
        none,
        downloading,
        downloadFinish
    }
}
