/// <summary>
/// Holds the on/off state of consumable items and applies each item's effect through the GUI and
/// game singletons when SetActive is called. Only PerfectPotion, HoleMapGuide and the three
/// TrialBall flags are stored here. PowerUp and StaminaPotion take effect only when switched on,
/// and switching them leaves no flag in this class.
/// </summary>
public class ItemStatus
{

    public bool PerfectPotionIsActive
    {
        get;
        set;
    }
    public bool HoleMapGuideIsActive
    {
        get;
        set;
    }
    public bool PowerUpIsActive
    {
        get;
        set;
    }
    public bool TrialBallIsActive
    {
        get;
        set;
    }
    public bool TrialBallIsLock
    {
        get;
        set;
    }
    public bool TrialBallIsfinalbloc
    {
        get;
        set;
    }

    /// <summary>
    /// A type that matches no branch is ignored.
    /// </summary>
    public void SetActive(SyouhiItem.Types type, bool active)
    {
        if (type == SyouhiItem.Types.PerfectPotion)
        {
            this.PerfectPotionIsActive = active;
            Singleton<MeetGuiBehaviour>.Instance.SetActivePerfectPotion(active);
        }
        else if (type == SyouhiItem.Types.HoleMapGuide)
        {
            // Whether turned on or off, HoleMapGuide toggles the zoom grid, recomputes the
            // landing-area scale and closes the train putter.
            this.HoleMapGuideIsActive = active;
            Singleton<IdleGuiManager>.Instance.SetZoomGridActive(active);
            Singleton<DependencyProc>.Instance.ComputeLandingAreaScale();
            Singleton<InGameGUIManager>.Instance.m_TrainPutter.CloseTrainPutter();
        }
        else if (type == SyouhiItem.Types.PowerUp)
        {
            if (active)
            {
                // The power-up flags are set on the player and on DependencyProc around
                // PowerUpClub; false does nothing.
                Singleton<StageFlowBase>.Instance.PlayerPlayer.player.PowerUpFlg = true;
                Singleton<StageFlowBase>.Instance.PlayerPlayer.player.PowerUpClub();
                Singleton<DependencyProc>.Instance.powerUpflg = true;
            }
        }
        else if (type == SyouhiItem.Types.StaminaPotion)
        {
            if (active)
            {
                // The potion refills stamina to the computed maximum, pushes that value into the
                // stamina gauge and redraws the trail; false does nothing.
                Game game = Singleton<Game>.Instance;
                game.CurrentStaminaPoint = Singleton<DebugManager>.Instance.DebugParams.ComputeStaminaMax();
                GaugeManager staminaGauge = Singleton<IdleGuiManager>.Instance.StaminaGauge;
                staminaGauge.CurrentValue = game.CurrentStaminaPoint;
                staminaGauge.InnerUpdate();
                Singleton<DependencyProc>.Instance.UpdateTrail();
            }
        }
        else if (type == SyouhiItem.Types.TrialBall)
        {
            if (active)
            {
                // Turning TrialBall on sets all three flags, starts the AutoShot coroutine by name
                // on the player object and opens the train putter. Turning it off only closes the
                // putter and leaves the flags unchanged.
                this.TrialBallIsLock = active;
                this.TrialBallIsActive = active;
                this.TrialBallIsfinalbloc = active;
                Singleton<StageFlowBase>.Instance.PlayerPlayer.StartCoroutine("AutoShot");
                Singleton<InGameGUIManager>.Instance.m_TrainPutter.InitTrainPutter();
            }
            else
            {
                Singleton<InGameGUIManager>.Instance.m_TrainPutter.CloseTrainPutter();
            }
        }
        
    }
}
