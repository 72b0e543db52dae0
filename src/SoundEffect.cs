/// <summary>
/// Names the sound effects passed to AudioManager.PlayEffect, such as UITAP for taps and SWIPE for
/// throws.
/// </summary>
public enum SOUNDEFFECT
{
    UITAP,
    LEVELCOMPLETE,
    STARTENGINE,
    NOCOINS,
    ONUPGRADE,
    CARCRASH,
    TIMETRAVEL,
    COUNTDOWN,
    ADDXP,
    ADDCOIN,
    CARSTARF,
    ITEMUNLOCKED,
    SWIPE,
    POWERUPPICKUP,
    RESPAWN,
    BOTTLEBREAK,
    BOTTLESIDEHIT,
    SLIDE
}
