/*
 * Lists the reward purposes callers can pass as ShowRewardedVideoAd's Enum argument.
 */
using GALDAVO;
using UnityEngine;
using UnityEngine.UI;
using Util;
public enum RewardVideoADType
{
    SkipLevel,
    GetCoin,
    UnLockSkin,
    UnLockWeapon,
}
