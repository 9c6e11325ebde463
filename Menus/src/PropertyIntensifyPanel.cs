/*
 * Fills a role's upgrade info view from one RoleAttr: grade sprite, level text, attack and HP
 * rows, grade stars, armour icon and bonus lines, genre icon and captain skill lines. isMaxInfo
 * switches most level and step lookups to their maximums. Each RoleUpgradeInfoNum row shows the
 * current value, the next-level value and a fill bar. Refresh passes isInit true when the role
 * changes, so the bar jumps to its value, and false otherwise, so RefreshTiao animates it. The
 * remembered roleId is shared state: it decides snap or animate and keys the armour, genre and
 * captain skill lookups.
 */
using DG.Tweening;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShowUpgradeRoleInfo : MonoBehaviour
{
    public Image roleStepImage;
    public Text roleLevelTX;
    public RoleUpgradeInfoNum attackUpgradeNum;
    public RoleUpgradeInfoNum hpUpgradeNum;
    public RoleGradeStarController roleGradeStars;
    public Image roleArmourHeadImage;
    public Text roleArmourDetialText;
    public Image leaderGenreIconImage;
    public Text leaderGenreTip;

    /// <summary>
    /// Role shown by the last Refresh; compared with the new attr.itemId to choose snap or animate,
    /// then used as the lookup key in Refresh and ShowRoleCaptainSkill.
    /// </summary>
    private int roleId = 0;

    /// <summary>
    /// Armour of roleId, looked up again on each Refresh and read when the bonus lines are built.
    /// </summary>
    private int armourId;
    public void Refresh(RoleAttr attr, bool isMaxInfo, bool beInit)
    {
        // Optional widgets are tested through Unity's object-to-bool conversion, so an unassigned
        // reference just skips that part.
        if (roleStepImage)
        {
            ImageUtil.SetSprite(roleStepImage, RoleDataManager.instance.GetGradeSprite(isMaxInfo ? RoleDataManager.instance.MaxStep : RoleDataManager.instance.GetRoleGrade(attr.itemId)));
        }

        // Level fed to the two rows: the maximum level when isMaxInfo is set, else the stored
        // level.
        int curLevel = isMaxInfo ? UDataSupport.Instance.GetItemMaxLevel(attr.itemId) : UDataSupport.Instance.GetItemLevel(attr.itemId);

        string dianStr;

        // The level text always uses the stored level, even when isMaxInfo is set, padded to two
        // digits: level 7 shows as "07".
        if (roleLevelTX)
        {
            dianStr = UDataSupport.Instance.GetItemLevel(attr.itemId).ToString();

            if (UDataSupport.Instance.GetItemLevel(attr.itemId) < 10)
            {
                dianStr = "0" + dianStr;
            }

            roleLevelTX.text = "等级 " + dianStr + "/" + UDataSupport.Instance.GetItemMaxLevel(attr.itemId);
        }

        // Same role as the previous call: the rows animate toward the new values. A new role is
        // stored first and the rows snap.
        if (roleId == attr.itemId)
        {
            attackUpgradeNum.RefreshRoleInfo(false, attr, curLevel);
            hpUpgradeNum.RefreshRoleInfo(false, attr, curLevel);
        }
        else
        {
            roleId = attr.itemId;
            attackUpgradeNum.RefreshRoleInfo(true, attr, curLevel);
            hpUpgradeNum.RefreshRoleInfo(true, attr, curLevel);
        }


        if (roleGradeStars)
        {
            // Stars get the role's real grade even when isMaxInfo is set.
            roleGradeStars.Refresh(roleId, RoleDataManager.instance.GetRoleGrade(attr.itemId), beInit);
        }

        // From here on, lookups use roleId, which equals attr.itemId after the block above.
        armourId = EquipManager.instance.GetRoleArmourId(roleId);

        int grade = isMaxInfo ? RoleDataManager.instance.MaxStep : RoleDataManager.instance.GetRoleGrade(roleId);

        if (roleArmourHeadImage)
        {
            ImageUtil.SetSprite(roleArmourHeadImage, RoleDataManager.instance.GetUpgradeRoleIconSprite(roleId));
            roleArmourHeadImage.SetNativeSize();
        }

        if (leaderGenreIconImage)
        {
            // If no genre config is found, the previous sprite stays in place.
            GenreAttrConfig genre = GenreManager.instance.GetGenreAttr(RoleDataManager.instance.GetRoleGenreType(roleId));
            //如果是载月 显示闪避
            if (roleId == 1003)
            {
                genre = GenreManager.instance.GetGenreAttr(GenreType.闪避);
            }
            if (genre != null)
            {
                ImageUtil.SetSprite(leaderGenreIconImage, genre.genreHeadIconSprite);
            }
        }

        // Relies on roleId having just been updated above.
        ShowRoleCaptainSkill(isMaxInfo);

        if (roleArmourDetialText)
        {
            // Bonuses use the max step when isMaxInfo is set, else the role's upgrade level. The
            // text is rebuilt from empty on each call.
            int upgrade = isMaxInfo ? RoleDataManager.instance.MaxStep : RoleDataManager.instance.GetRoleUpGrade(roleId);
            roleArmourDetialText.text = "";
            // Attack bonus is multiplied by 20 and truncated for display: an add of 1.5 shows as
            // 攻击增加30.
            float armourAttackValue = EquipManager.instance.GetArmourAttackAdd(armourId, upgrade) * 20f;
            float armourHpValue = EquipManager.instance.GetArmourHpAdd(armourId, upgrade);
            float armourDenfenceValue = EquipManager.instance.GetArmourDefenceAdd(armourId, upgrade);
            float armourDodgeValue = EquipManager.instance.GetArmourDodgeAdd(armourId, upgrade);
            float addCritValue = EquipManager.instance.GetArmourCritChange(armourId, upgrade);
            float addCrite_DamageValue = EquipManager.instance.GetArmourCriteDamage(armourId, upgrade);
            if (armourAttackValue != 0f)
            {
                roleArmourDetialText.text = string.Format("攻击增加{0}", (int)armourAttackValue);
            }
            // Each non-zero bonus becomes one line, and a newline goes in front only when text
            // already exists, so there is no leading or trailing blank line.
            if (armourHpValue != 0f)
            {
                if (!roleArmourDetialText.text.Equals(""))
                {
                    roleArmourDetialText.text += "\n";
                }
                roleArmourDetialText.text += string.Format("生命增加{0}", (int)armourHpValue);
            }
            if (armourDenfenceValue != 0f)
            {
                if (!roleArmourDetialText.text.Equals(""))
                {
                    roleArmourDetialText.text += "\n";
                }
                // Fractions are shown as truncated percents: 0.125 shows as 12%.
                roleArmourDetialText.text += string.Format("防御增加{0}%", (int)(armourDenfenceValue * 100f));
            }
            if (armourDodgeValue != 0f)
            {
                if (!roleArmourDetialText.text.Equals(""))
                {
                    roleArmourDetialText.text += "\n";
                }
                roleArmourDetialText.text += string.Format("闪避增加{0}%", (int)(armourDodgeValue * 100f));
            }
            if (addCritValue != 0f)
            {
                if (!roleArmourDetialText.text.Equals(""))
                {
                    roleArmourDetialText.text += "\n";
                }
                // Crit chance is formatted without the int cast, so 0.125 shows as 12.5%.
                roleArmourDetialText.text += string.Format("暴击增加{0}%", addCritValue * 100f);
            }
            if (addCrite_DamageValue != 0f)
            {
                if (!roleArmourDetialText.text.Equals(""))
                {
                    roleArmourDetialText.text += "\n";
                }
                roleArmourDetialText.text += string.Format("爆伤增加{0}%", (int)(addCrite_DamageValue * 100f));
            }
        }
    }

    //队长技能说明
    private void ShowRoleCaptainSkill(bool isMaxInfo)
    {
        if (leaderGenreTip)
        {
            leaderGenreTip.text = "";
            // One line per captain skill entry, joined by newlines, with none after the last
            // entry.
            RoleCaptainSkill roleCaptainSkill = RoleDataManager.instance.GetRoleCaptainSkillData(roleId);
            int count = roleCaptainSkill.data.Length;
            int upgrade = isMaxInfo ? RoleDataManager.instance.MaxStep : RoleDataManager.instance.GetRoleUpGrade(roleId);
            for (int i = 0; i < count; i++)
            {
                // The 变形 type shows fixed text and needs no value lookup.
                if (roleCaptainSkill.data[i].type == CaptainSkillType.变形)
                {
                    leaderGenreTip.text += "免费变形战神形态";
                }
                else
                {
                    // Value for this entry at the chosen upgrade. The percent types below hold
                    // fractions and are multiplied by 100.
                    float skillValue = RoleDataManager.instance.GetRoleCaptainSkillData(roleCaptainSkill.data[i], roleId, upgrade);

                    if (roleCaptainSkill.data[i].type == CaptainSkillType.提升攻击_百分比)
                    {
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("提升队员{0}%攻击"), skillValue * 100f);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.减少技能冷却_百分比)
                    {
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("减少队员{0}%技能冷却"), skillValue * 100f);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.提升技能伤害_百分比)
                    {
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("提升队员{0}%技能伤害"), skillValue * 100f);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.减免伤害_百分比)
                    {
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("减免队员{0}%伤害"), skillValue * 100f);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.免疫伤害_次数)
                    {
                        // The count type is shown as the raw value, not scaled.
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("免疫队员{0}次伤害"), skillValue);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.提升闪避_百分比)
                    {
                        // Dodge ignores the looked-up value and uses 10 + 5 × upgrade, already in
                        // percent: upgrade 3 gives 25%.
                        skillValue = 10 + 5 * upgrade;
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("提升战队{0}%闪避"), skillValue);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.每30s回复血量_百分比)
                    {
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("每30秒回复队员{0}%血量"), skillValue * 100f);
                    }
                    else if (roleCaptainSkill.data[i].type == CaptainSkillType.提升生命_百分比)
                    {
                        leaderGenreTip.text += string.Format(ULanguageManager.GetString("提升队员{0}%生命"), skillValue * 100f);
                    }
                }

                // An entry whose type matches none of the branches adds no text but still gets its
                // separator newline.
                if (i < (count - 1))
                {
                    leaderGenreTip.text += "\n";
                }
            }
        }
    }
}

/// <summary>
/// 角色升级属性单项
/// </summary>
public class RoleUpgradeInfoNum : MonoBehaviour
{
    /// <summary>
    /// Selects whether this row shows attack or HP.
    /// </summary>
    public RoleInfoNumType type;
    public Text num_qian;
    public GameObject jiantou;
    public Text num_hou;
    public Image tiao;

    public float tiaoWaitTime = 0.8f;
    /// <summary>
    /// Elapsed time of the bar animation. It is shared across runs and reset to 0 only when
    /// RefreshTiao finishes, so a run stopped by StopCoroutine leaves its elapsed time, and the
    /// next run continues from it.
    /// </summary>
    private float timer = 0f;

    public void RefreshRoleInfo(bool isInit, RoleAttr attr, int curLevel)
    {
        // Inactive rows are skipped, since a coroutine can't be started on an inactive GameObject.
        if (!gameObject.activeSelf || !gameObject.activeInHierarchy) return;

        switch (type)
        {
            case RoleInfoNumType.攻击:
                //进度条 及 数值
                num_qian.text = RoleDataManager.instance.GetRoleAttackValue(attr, curLevel, false).ToString();
                // At max level the arrow and next value are hidden and the bar targets full.
                if (curLevel == UDataSupport.Instance.GetItemMaxLevel(attr.itemId))
                {
                    jiantou.SetActive(false);
                    num_hou.gameObject.SetActive(false);

                    if (isInit)
                    {
                        tiao.fillAmount = 1f;
                    }
                    else
                    {
                        // Stopping by name first keeps only one bar animation running. The string
                        // form of StartCoroutine passes the single argument as targetValue.
                        StopCoroutine("RefreshTiao");
                        StartCoroutine("RefreshTiao", 1f);
                    }

                }
                else
                {
                    jiantou.SetActive(true);
                    num_hou.gameObject.SetActive(true);

                    // Preview of the value one level up.
                    num_hou.text = RoleDataManager.instance.GetRoleAttackValue(attr, curLevel + 1, false).ToString();

                    float percent = RoleDataManager.instance.GetRoleAttackValue(attr, curLevel, false) / RoleDataManager.instance.GetRoleAttackValue(attr, UDataSupport.Instance.GetItemMaxLevel(attr.itemId), false);
                    if (isInit)
                    {
                        tiao.fillAmount = percent;
                    }
                    else
                    {
                        StopCoroutine("RefreshTiao");
                        StartCoroutine("RefreshTiao", percent);
                    }
                }
                break;
            case RoleInfoNumType.生命:
                num_qian.text = RoleDataManager.instance.GetRoleHpValue(attr, curLevel, false).ToString();
                if (curLevel == UDataSupport.Instance.GetItemMaxLevel(attr.itemId))
                {
                    jiantou.SetActive(false);
                    num_hou.gameObject.SetActive(false);

                    if (isInit)
                    {
                        tiao.fillAmount = 1f;
                    }
                    else
                    {
                        StopCoroutine("RefreshTiao");
                        StartCoroutine("RefreshTiao", 1f);
                    }
                }
                else
                {
                    jiantou.SetActive(true);
                    num_hou.gameObject.SetActive(true);

                    num_hou.text = RoleDataManager.instance.GetRoleHpValue(attr, curLevel + 1, false).ToString();

                    // Bar fill is the current HP over the HP at max level: 500 of 2000 gives 0.25.
                    float percent = (float)RoleDataManager.instance.GetRoleHpValue(attr, curLevel, false) / (float)RoleDataManager.instance.GetRoleHpValue(attr, UDataSupport.Instance.GetItemMaxLevel(attr.itemId), false);
                    if (isInit)
                    {
                        tiao.fillAmount = percent;
                    }
                    else
                    {
                        StopCoroutine("RefreshTiao");
                        StartCoroutine("RefreshTiao", percent);
                    }

                }
                break;
        }

    }

    /// <summary>
    /// Lerps the fill from its current amount to targetValue over tiaoWaitTime seconds of scaled
    /// time, then sets it exactly. With the default of 0.8, it is halfway at 0.4 s.
    /// </summary>
    IEnumerator RefreshTiao(float targetValue)
    {
        float originValue = tiao.fillAmount;
        while (timer < tiaoWaitTime)
        {
            tiao.fillAmount = Mathf.Lerp(originValue, targetValue, timer / tiaoWaitTime);
            timer += Time.deltaTime;
            yield return null;
        }
        tiao.fillAmount = targetValue;
        timer = 0f;
    }
}
