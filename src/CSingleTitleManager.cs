/*
 * Records earned title numbers in PlayerPrefs as one slash-delimited string that starts as "/",
 * for example "/96/97/". Set appends a number once, and DeleteAlreadyHas removes numbers the
 * server says are already owned. Get copies the stored numbers into a reward request, and Clear
 * deletes the key. TutoCompleteCheck awards tutorial titles at most once per install, guarded by
 * its own key.
 */
using UnityEngine;

public class CSingleTitleManager
{
    static string SAVE_KEY   = "SingleTitle";
    static string OLD_CHECK_KEY   = "OldVerSingleTitleCheck";
    const int MAX_OLD_TUTO_CAHPERTER = 20;
    static string SPLIT = "/";

    public static void Set(int num)
    {
        string save = PlayerPrefs.GetString(SAVE_KEY, SPLIT);

        // Matching with slashes on both sides keeps 9 from matching inside "/96/". Set(96) turns
        // "/" into "/96/", and a later Set(97) makes "/96/97/".
        if (save.Contains(SPLIT + num + SPLIT))
        {
            //이미 획득!
            return;
        }
        save = save + num + SPLIT;

        PlayerPrefs.SetString(SAVE_KEY, save);
    }

    public static void TutoCompleteCheck(uint completeChapter)
    {
        if (PlayerPrefs.GetInt(OLD_CHECK_KEY,0) == 0)
        {
            //completed 체크 (튜토 완료시 이 2개 칭호를 획득하게 된다.)
            if (completeChapter != 0)
            {
                bool old = false;
                bool now = true;

                // Checks chapters 0 to 19: old becomes true if any one is cleared, and now stays
                // true only if all twenty are.
                for (int i = 0; i < MAX_OLD_TUTO_CAHPERTER; i++)
                {
                    if (CTutorial.logic_tutorial_jp_c.IsCleared(completeChapter, i))
                    {
                        old = true;
                    }
                    else
                    {
                        now = false;
                    }
                }

                if (old)
                {//구판 튜토 클리어자.
                    Set(97);
                }

                if (now)
                {//구판에는 존재하지않고. 신판에만 존재하는 행인 칭호 때문에 만든 레지스터.
                    Set(96);
                }
            }

            // The flag is written even when completeChapter is 0, so the check never runs again.
            PlayerPrefs.SetInt(OLD_CHECK_KEY, 1);
        }
    }

    public static void DeleteAlreadyHas(CPacket.GsGetUserTitleInfoOk titleInfo)
    {
        string save = PlayerPrefs.GetString(SAVE_KEY, SPLIT);

		// Only 96 to 99 are checked, so a stored 100 is never removed here.
		for (int i = 96; i < 100; i++)
        {
            if (titleInfo.HasTitle(i))
            {
                // With "/96/97/" and title 96 owned, the string becomes "/97/".
                save = save.Replace(SPLIT + i + SPLIT, SPLIT);
            }
        }

        PlayerPrefs.SetString(SAVE_KEY, save);
        
    }

    public static bool Get(CPacket.GsOfflineContentsRewardTitleRequest pk)
    {
        string save = PlayerPrefs.GetString(SAVE_KEY, SPLIT);

        // When nothing is stored, or everything was removed, it returns false and leaves the
        // packet untouched.
        if (save == SPLIT)
        {
            return false;
        }

        
        if (save.Contains(SPLIT + "96" + SPLIT))
        {
            pk.title_96 = 1;
        }

        if (save.Contains(SPLIT + "97" + SPLIT))
        {
            pk.title_97 = 1;
        }

        if (save.Contains(SPLIT + "98" + SPLIT))
        {
            pk.title_98 = 1;
        }

        if (save.Contains(SPLIT + "99" + SPLIT))
        {
            pk.title_99 = 1;
        }

        if (save.Contains(SPLIT + "100" + SPLIT))
        {
            pk.title_100 = 1;
        }

        return true;
    }

    public static void Clear()
    {
        PlayerPrefs.DeleteKey(SAVE_KEY);
    }

}
