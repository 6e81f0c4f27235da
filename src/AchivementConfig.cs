/*
 * Computes achievement progress from saved play statistics and reports it to Google Play Games
 * through GoogleService. A design table and the save list are both indexed by the same achievement
 * index, so row i of the achievements sheet pairs with save entry i. CompleteAchivement reports
 * one achievement as finished. ReportAchivement starts a coroutine that walks the save list, turns
 * each pending entry's statistic into a percentage of its target, and reports it when it beats the
 * stored percentage. Entries move to Complete only after the service confirms a report.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchivementConfig : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the component through it, so it stays null until this
    /// object has awoken.
    /// </summary>
    public static AchivementConfig _this;
    void Awake()
    {
        _this = this;
    }
    /// <summary>
    /// The values after unknow run from 0 to 6 (time_01 = 0, trophy_01 = 6), because
    /// GetTypeAchivement casts a sheet row position straight to this enum. Row order in the type
    /// sheet must match this order.
    /// </summary>
    public enum enumTypeAchivement
    {
        unknow = -1,
        time_01, score_01, score_02, jump_01, land_01,
        coin_01, trophy_01,
    }
    /// <summary>
    /// Linear search that returns the position of the first row whose quest_id equals design, cast
    /// to the enum; for example a match on row 2 gives score_02. With no match it returns unknow. A
    /// row past 6 casts to an undefined value that no switch case handles, so progress stays 0.
    /// design must be non-null because Equals is called on it.
    /// </summary>
    public static enumTypeAchivement GetTypeAchivement(string design)
    {
        for (int i = 0; i < GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_achievement_type.totalData; i++)
        {
            if (design.Equals(GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_achievement_type._propertyDetail[i].quest_id))
            {
                return (enumTypeAchivement)i;
            }
        }
        return enumTypeAchivement.unknow;
    }
    /// <summary>
    /// Does nothing when signed out. The entry is set to PreCompete before reporting, so if the
    /// report fails it stays PreCompete and PlayReportAchivement picks it up again later.
    /// </summary>
    public void CompleteAchivement(int index)
    {
        if (GoogleService._this.IsAuthenticated())
        {
            GameDesign.FileSkyDance_Challenges.Sheetachievements.PropertyDetail design = GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements._propertyDetail[index];
            SaveGame._this.dataSaveDetail.listAchivementDetail[index].state = SaveGame.enumQuestState.PreCompete;
            // A progress of 100 reports the achievement as fully unlocked.
            GoogleService._this.ReportAchivement(design.quest_android_id, 100, (complete) =>
            {
                if (complete)
                    SaveGame._this.dataSaveDetail.listAchivementDetail[index].state = SaveGame.enumQuestState.Complete;
            });
        }
    }
    /// <summary>
    /// The coroutine only starts while signed in.
    /// </summary>
    public void ReportAchivement()
    {
        if (GoogleService._this.IsAuthenticated())
        {
            StartCoroutine(PlayReportAchivement());
        }
    }
    IEnumerator PlayReportAchivement()
    {
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listAchivementDetail.Count; i++)
        {
            // Only UnLock and PreCompete entries are examined; other states are skipped without
            // the one-second wait.
            if (SaveGame._this.dataSaveDetail.listAchivementDetail[i].state == SaveGame.enumQuestState.UnLock || SaveGame._this.dataSaveDetail.listAchivementDetail[i].state == SaveGame.enumQuestState.PreCompete)
            {
                // The save list can be longer than the sheet. The loop stops at the first pending
                // entry with no matching sheet row.
                if (i >= GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements.totalData)
                {
                    break;
                }
                // Waits one second before each pending entry, so reports go out one per second
                // instead of all in one frame.
                yield return new WaitForSeconds(1f);
                Debug.Log("<== ReportAchivement " + i + " ==> 1");
                GameDesign.FileSkyDance_Challenges.Sheetachievements.PropertyDetail design = GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements._propertyDetail[i];
                // The statistic type and target come from the quest_ios fields, but the report
                // goes to quest_android_id.
                enumTypeAchivement typeQuest = GetTypeAchivement(design.quest_ios_type);
                Debug.Log("<== ReportAchivement " + i + " ==> 2");
                float percentComplete = 0f;
                switch (typeQuest)
                {
                    case enumTypeAchivement.time_01:
                        {
                            // Seconds are divided by 3600 to give hours. For example, 7200 s is 2
                            // h, and with a target of 10, InverseLerp returns 0.2. InverseLerp
                            // clamps to 0..1 and returns 0 when the target is 0.
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.achivementSecondPlay / 60 / 60);
                        }
                        break;
                    case enumTypeAchivement.score_01:
                        {
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.highScore);
                        }
                        break;
                    case enumTypeAchivement.score_02:
                        {
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.achivementScorePointOnAir);
                        }
                        break;
                    case enumTypeAchivement.jump_01:
                        {
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.achivementCountPerfectJump);
                        }
                        break;
                    case enumTypeAchivement.land_01:
                        {
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.achivementCountPerfectLanding);
                        }
                        break;
                    case enumTypeAchivement.coin_01:
                        {
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.achivementCoinCollect);
                        }
                        break;
                    case enumTypeAchivement.trophy_01:
                        {
                            percentComplete = Mathf.InverseLerp(0, design.quest_ios_value, SaveGame._this.dataSaveDetail.achivementTrophyTake);
                        }
                        break;
                }
                Debug.Log("<== ReportAchivement " + i + " ==> 3");
                // Zero progress is never reported, which includes a target of 0 or an unknown
                // type.
                if (percentComplete > 0)
                {
                    // Scales 0..1 to the 0..100 range the service expects, so 0.2 becomes 20.
                    percentComplete *= 100f;
                    // Only reports when progress has grown past the last confirmed value, so
                    // unchanged achievements are not sent again.
                    if (SaveGame._this.dataSaveDetail.listAchivementDetail[i]._percent < percentComplete)
                    {
                        // The loop variable i is shared by every iteration's closure. The copy
                        // gives this callback the index it was created for.
                        int achivementIndex = i;
                        GoogleService._this.ReportAchivement(design.quest_android_id, percentComplete, (complete) =>
                        {
                            if (!complete)
                                return;
                            // The percentage and state change only on success. A failed report
                            // leaves the entry pending, so the next run retries it.
                            SaveGame._this.dataSaveDetail.listAchivementDetail[achivementIndex]._percent = percentComplete;
                            // Because InverseLerp clamps, a statistic at or above the target gives
                            // exactly 100 and completes the entry.
                            if (percentComplete >= 100f)
                            {
                                SaveGame._this.dataSaveDetail.listAchivementDetail[achivementIndex].state = SaveGame.enumQuestState.Complete;
                            }
                        });
                        Debug.Log("<== ReportAchivement " + i + " ==> 6");
                    }
                }

                Debug.Log("<== ReportAchivement End");
            }
        }
    }
}
