using UnityEngine;

namespace EVDAFEN
{
    public enum Upgrades
    {
        /// <summary>
        /// Explicit values pin the stored ids; AnyPowerup is 65535 (ushort.MaxValue), clear of the
        /// rest.
        /// </summary>
        Generic = 0,
    
        //POWERUPS
        Magnet = 1,
        Umbrella = 2,
        WallWalking = 3,

        //BOOSTERS
        BigCoin = 4,
        Cartwheel = 5,

        //PASSIVE
        CoinValue = 6,

        SubHeader = 7,

        SlowerCollapse = 8,
        IncreasedStartFloor = 9,

        //makes some upgrades not require passing SubheaderTypes because they fit any of the three categories
        AnyPowerup = ushort.MaxValue
    }
}
