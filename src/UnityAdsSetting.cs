/*
 * Adds no members of its own; everything comes from ADSetting<UnityAdsSetting>.
 */
using UnityEngine;

public class UnityAdsSetting : ADSetting<UnityAdsSetting>
{
}
