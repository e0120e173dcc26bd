/*
 * Shows a tutorial quiz window through Unity's immediate-mode GUI and grades the player's pick.
 * setQuiz takes a quiz record and clears the previous quiz. It splits the question and choice
 * text, loads choice images, sizes the window for one of four layouts and centers it. While
 * m_bView is set, OnGUI redraws the window on each GUI pass through WndQuiz. A choice button or
 * the submit button calls ViewGrade, which keeps only the first answer, shows a result image that
 * fades out before hiding the window, and adds to counters that SetQuizOkCount later writes into
 * text. SetSceneTutorial has to run before Start, because SetUi and the drawing code read fonts,
 * skins and textures from that scene object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUiTutoQuiz : MonoBehaviour
{
    public enum QUIZ_TYPE
    {
        QT_NONE,
        QT_4CHOICE,
        QT_ALLPAE,
        QT_4CHOICEVERTICAL,
        QT_GAMEINFO,
    }

    /// <summary>
    /// Height in pixels given to each line of question text, both when setQuiz sizes the window and
    /// when WndQuiz places labels; WndQuiz also reuses it as a horizontal offset.
    /// </summary>
    private const int TEXT_LINE = 25;

    /// <summary>
    /// Fixed grid of selectable tiles for the QT_ALLPAE quiz, with one toggle flag per tile; index
    /// i in m_uiList and m_checkList refers to the same tile.
    /// </summary>
    public class CPaeList
    {
        /// <summary>
        /// 34 = three runs of 9 enum values built in the constructor plus 7 values added one by one
        /// after them.
        /// </summary>
        private const int m_paeCount = 34;
        private CUiResult.UI_PAE[] m_uiList = new CUiResult.UI_PAE[m_paeCount];
        private bool[] m_checkList = new bool[m_paeCount];

        public CPaeList()
        {
            int index = 0;
            var pae = CUiResult.UI_PAE.DORA_BACK_YELLOW;
            // Each pass starts at one of the three *_01 enum values and walks 10 consecutive
            // values, storing all but the one at offset 5, so each run adds 9 entries.
            for (int kind = 0; kind < 3; ++kind)
            {
                switch (kind)
                {
                    case 0: pae = CUiResult.UI_PAE.HAND_MANSOOPAE_01; break;
                    case 1: pae = CUiResult.UI_PAE.HAND_SAKSOOPAE_01; break;
                    case 2: pae = CUiResult.UI_PAE.HAND_TONGSOOPAE_01; break;
                }
                for (int i = 0; i < 10; ++i)
                {
                    if (i != 5)
                    {
                        m_uiList[index++] = pae;
                    }
                    // The enum value advances even when offset 5 is skipped, so the run stays
                    // aligned with the enum order.
                    ++pae;
                }
            }
            m_uiList[index++] = CUiResult.UI_PAE.HAND_POONGSOOPAE_EAST;
            m_uiList[index++] = CUiResult.UI_PAE.HAND_POONGSOOPAE_SOUTH;
            m_uiList[index++] = CUiResult.UI_PAE.HAND_POONGSOOPAE_WEST;
            m_uiList[index++] = CUiResult.UI_PAE.HAND_POONGSOOPAE_NORTH;
            m_uiList[index++] = CUiResult.UI_PAE.HAND_SAMWONPAE_W;
            m_uiList[index++] = CUiResult.UI_PAE.HAND_SAMWONPAE_P;
            m_uiList[index++] = CUiResult.UI_PAE.HAND_SAMWONPAE_M;
            // All 34 flags start cleared; setQuiz calls initChecks again for every new QT_ALLPAE
            // quiz.
            initChecks();
        }

        public int getPaeCount()
        {
            return m_paeCount;
        }

        public void initChecks()
        {
            for (int i = 0; i < m_checkList.Length; ++i)
            {
                m_checkList[i] = false;
            }
        }

        public CUiResult.UI_PAE getPae(int index)
        {
            return m_uiList[index];
        }

        public void turnCheck(int index)
        {
            m_checkList[index] = !m_checkList[index];
        }

        public bool getCheck(int index)
        {
            return m_checkList[index];
        }

        /// <summary>
        /// Matches the checked tiles against the answer as a multiset: each checked tile must
        /// consume one matching value from a copy of the answer, and nothing may be left over.
        /// Example: answer {a, b} with only a checked leaves {b}, so false; checking an extra c
        /// returns false as soon as c is reached. An empty answer with nothing checked is true.
        /// Because each tile can be checked only once, an answer listing the same value twice can
        /// never be fully consumed.
        /// </summary>
        public bool isCorrect(List<int> answer)
        {
            // Works on a copy so the caller's list is not emptied by Remove.
            List<int> aList = new List<int>(answer);
            for (int i = 0; i < m_checkList.Length; ++i)
            {
                if (m_checkList[i])
                {
                    if (aList.Contains((int)m_uiList[i]))
                    {
                        aList.Remove((int)m_uiList[i]);
                    }
                    else
                    {
                        return false; // 있으면 안되는 패.
                    }
                }
            }
            if (aList.Count == 0)
            {
                return true;
            }

            return false; // 부족한 패. 선택 못한 정답이 있다.
        }
    }

    /// <summary>
    /// Scene object that supplies skins, fonts, tile packs and textures; set through
    /// SetSceneTutorial.
    /// </summary>
    private CSceneTutorial sceneTutorial
        = null;
    /// <summary>
    /// Gates OnGUI: set by setQuiz, cleared by reset or when the result image has faded out.
    /// </summary>
    private bool m_bView = false;
    /// <summary>
    /// Seconds left on the result image; ViewGrade sets it to 2 and OnGUI counts it down.
    /// </summary>
    private float m_fTime = 0.0f;

    /// <summary>
    /// Result image after an answer; while it is non-null, ViewGrade ignores further clicks.
    /// </summary>
    private Texture2D m_texGrade = null;
    private Texture2D m_texSelect = null;
    public Rect m_rcWnd = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    private GUIStyle m_stySelect = new GUIStyle();
    private GUIStyle m_styLabel = new GUIStyle();
    private GUIStyle m_styButton = new GUIStyle();
    private CSceneTutorial.CImageData m_dataQuestion = new CSceneTutorial.CImageData();
    private List<CSceneTutorial.CImageData> m_dataChoice = new List<CSceneTutorial.CImageData>();
    private CSceneTutorial.CImageData m_dataQuestionSubDora = new CSceneTutorial.CImageData();
    private CSceneTutorial.CImageData m_dataQuestionSubUradora = new CSceneTutorial.CImageData();
    private CSceneTutorial.CImageData m_dataQuestionSub = new CSceneTutorial.CImageData();

    /// <summary>
    /// Extra width added to each text choice button beyond its 65 px base, computed from the widest
    /// choice label.
    /// </summary>
    private float m_fChoiceWidth = 0.0f;

    private QUIZ_TYPE m_eQuizType = QUIZ_TYPE.QT_NONE;
    private string[] m_strQuestion = null;
    private string[] m_strChoice = null;
    private string[] m_strQuestionSub = null;
    /// <summary>
    /// One-based number of the correct choice in the unshuffled order.
    /// </summary>
    private sbyte m_iAnswer;
    /// <summary>
    /// Permutation of the four choice indices, shuffled on every setQuiz so choices appear in
    /// random order; slot i on screen shows choice m_iRands[i].
    /// </summary>
    private int[] m_iRands = { 0, 1, 2, 3 };
    /// <summary>
    /// Answer counters kept across quizzes and cleared only by SetQuizOkCount.
    /// </summary>
    private int m_iQuizAll;
    private int m_iQuizOk;

    private CPaeList m_paeList = new CPaeList();

    public void SetSceneTutorial(CSceneTutorial _sceneTutorial)
    {
        sceneTutorial = _sceneTutorial;
    }

    public bool GetQuizView()
    {
        return m_bView;
    }
    
    private void Start()
    {
        SetUi();
    }

    /// <summary>
    /// Builds the label, choice button and tile selection styles once; m_texSelect is kept apart
    /// because QT_ALLPAE also draws it as the overlay on checked tiles.
    /// </summary>
    private void SetUi()
    {
        string imagePath = "UiImage/common/UiTutorial/Quiz/";

        m_styLabel.font = sceneTutorial.m_skinJRM.font;
        m_styLabel.alignment = TextAnchor.UpperCenter;
        m_styLabel.normal.textColor = new Color(0, 174.0f / 255.0f , 1);

        m_styButton.font = sceneTutorial.m_skinJRM.font;
        m_styButton.normal.background = CResourceManager.Instance.Load(imagePath + "quiz_button_normal", "png") as Texture2D;
        m_styButton.normal.textColor = new Color(0.8f, 0.8f, 0.8f, 1);
        m_styButton.active.background = CResourceManager.Instance.Load(imagePath + "quiz_button_over", "png") as Texture2D;
        m_styButton.active.textColor = new Color(0, 174.0f / 255.0f , 1);
        m_styButton.alignment = TextAnchor.UpperCenter;
        m_styButton.border = new RectOffset(6, 6, 6, 6);

        m_texSelect = CResourceManager.Instance.Load(imagePath + "quiz_tile_blue", "png") as Texture2D;
        // The tile button has a normal background and shows the blue tile texture only while
        // pressed.
        m_stySelect.normal.background = CResourceManager.Instance.Load(imagePath + "bin", "png") as Texture2D;
        m_stySelect.active.background = m_texSelect;
    }

    /// <summary>
    /// Scale applied to GUI.matrix around text; every rect drawn inside it goes through
    /// QuizFontScaleRect so it lands where unscaled coordinates would.
    /// </summary>
    private Vector2 fontScale = new Vector2(1.2857143f, 1.2857143f);
    private Matrix4x4 m_preMat = Matrix4x4.identity;

    void OnGUI()
    {
        if (false == m_bView)
            return;

        CUtil.ReviseScale();

        bool bEnableViewGuide = false;

        // While the HUD shows a notice, GUI input is turned off for the quiz window so its buttons
        // cannot be clicked, and turned back on afterwards. The flag makes sure GUI.enabled is
        // only restored if this code changed it.
        if (sceneTutorial.m_scpHud.viewNotice() && GUI.enabled == true)
        {
            bEnableViewGuide = true;
            GUI.enabled = false;
        }

        GUI.depth = 4;
        GUI.skin = sceneTutorial.m_skinJRM;
        WndQuiz();

        if (bEnableViewGuide)
        {
            GUI.enabled = true;
        }
        // Result image countdown: for the first second it is drawn fully opaque, over the last
        // second its alpha follows the remaining time, and once the time goes below zero the image
        // and the window are hidden.
        if (null != m_texGrade)
        {
            m_fTime -= Time.deltaTime;
            if (m_fTime < 1.0f)
            {
                GUI.color = new Color(1.0f, 1.0f, 1.0f, m_fTime);
            }
            if (0.0f > m_fTime)
            {
                m_texGrade = null;
                m_bView = false;
            }
            else
            {
                GUI.depth = 0;
                // 176 x 176 image centered in the UI area and drawn after the window.
                GUI.DrawTexture(new Rect((CUtil.UiWidth() - 176.0f) / 2, (CUtil.UiHeigth() - 176.0f) / 2, 176.0f, 176.0f), m_texGrade);
            }
        }
    }

    /// <summary>
    /// Hides the window and drops any pending result image without touching the counters.
    /// </summary>
    public void reset()
    {
        m_texGrade = null;
        m_bView = false;
    }

    /// <summary>
    /// Rebuilds every layout field for a new quiz and computes the window rect, starting from zero
    /// width and height and adding fixed pixel amounts for each part that WndQuiz later draws in
    /// the same order.
    /// </summary>
    public void setQuiz(CTutorial.mj_tutorial_quiz_base_s quiz)
    {
        m_bView = true;

        m_eQuizType = (QUIZ_TYPE)quiz.quizType;

        // m_strQuestion may stay null here, in which case WndQuiz draws no question text.
        m_strQuestion = null;
        m_strChoice = null;
        m_dataQuestion.initData();
        m_dataChoice.Clear();
        // Width is always set by the type switch below; height builds up from the question text
        // and image first.
        m_rcWnd.width = 0.0f;
        m_rcWnd.height = 0.0f;
        m_fChoiceWidth = 0.0f;

        m_strQuestionSub = null;

        if (null != quiz.question)
        {
            // The delimiter is the two characters backslash and n, not a newline, so "A\nB"
            // written literally in the data gives two lines. Two lines add 2 * 25 + 10 = 60 to the
            // height.
            String[] delimiter = { "\\n" };
            m_strQuestion = quiz.question.Split(delimiter, StringSplitOptions.None);
            if (0 < m_strQuestion.Length)
            {
                m_rcWnd.height += TEXT_LINE * m_strQuestion.Length;
                m_rcWnd.height += 10;
            }
        }

        if (null != quiz.questionImage)
        {
            m_dataQuestion.setData(quiz.questionImage, true);
            // Adds 8 + image height + 16 - 10, which matches how far WndQuiz moves py after
            // drawing the question image.
            m_rcWnd.height += 8 + m_dataQuestion.getDrawHeight() + 16;
            m_rcWnd.height -= 10;
        }

        // Shuffled here once per quiz so the order stays the same across the many OnGUI passes
        // that draw it.
        RandFuncs.Shuffle(m_iRands);

        switch (m_eQuizType)
        {
            case QUIZ_TYPE.QT_4CHOICE:
                {
                    m_iAnswer = quiz.answer;
                    m_rcWnd.width = 392;
                    m_rcWnd.height += 157;
                    if (null != quiz.choiceTextStr)
                    {
                        String[] delimiter = { ", " };
                        m_strChoice = quiz.choiceTextStr.Split(delimiter, StringSplitOptions.None);
                        // Padding is divided by the font scale because buttons are drawn inside
                        // the scaled matrix: (int)(22 / 1.2857) = 17, which is about 22 px on
                        // screen.
                        m_styButton.padding = new RectOffset(0, 0, (int)(22 / fontScale.x), 0);
                        // Each label is measured with the global skin's label style, scaled, and
                        // given a 20 px margin; the widest one, at least 65, sets the width.
                        // Example: a 60 px label gives 60 * 1.2857 + 20 = 97.1, so m_fChoiceWidth
                        // = 32.1 and the window grows by 4 * 32.1 = 128.4 to 520.4.
                        float fMinWidth = 65.0f;
                        float fMargin = 20.0f;
                        foreach (String name in m_strChoice)
                        {
                            Vector2 varSize
                                = sceneTutorial.m_scpGlobal.m_skin.label.CalcSize(new GUIContent(name));
                            float rst = varSize.x * fontScale.x;
                            if (rst + fMargin > fMinWidth)
                            {
                                fMinWidth = rst + fMargin;
                            }
                        }
                        m_fChoiceWidth = fMinWidth - 65.0f;
                        m_rcWnd.width += m_fChoiceWidth * 4;
                    }

                    // Without exactly one choice image, an empty image entry is still added so
                    // WndQuiz can read m_dataChoice[0]; its image type then selects the text
                    // button branch.
                    CSceneTutorial.CImageData data = new CSceneTutorial.CImageData();

                    if (null != quiz.choiceImageStr && 1 == quiz.choiceImageStr.Count)
                    {
                        data.setData(quiz.choiceImageStr[0], true);
                        if (CSceneTutorial.IMAGE_TYPE.IT_RICHIBONG == data.getImageType())
                        {
                            if (null != quiz.choiceTextStr)
                            {
                                // Bigger top padding pushes the button text below the image that
                                // WndQuiz draws at the top of each button.
                                m_styButton.padding = new RectOffset(0, 0, (int)(34 / fontScale.x), 0);
                            }
                        }
                        if (CSceneTutorial.IMAGE_TYPE.IT_PAE == data.getImageType())
                        {
                            // More than four tile parts switch to a 2 x 2 grid: the 94 px single
                            // row is replaced by 78 px plus the taller part of each row. The width
                            // becomes 130 plus the wider part of each column. Slots 0 and 2 share
                            // the left column and slots 1 and 3 the right, as WndQuiz draws them.
                            if (4 < data.getDataCount())
                            {
                                m_rcWnd.height -= 94;
                                m_rcWnd.height += 78;
                                m_rcWnd.height += Math.Max(data.getDrawPartHeight(m_iRands[0]), data.getDrawPartHeight(m_iRands[1]));
                                m_rcWnd.height += Math.Max(data.getDrawPartHeight(m_iRands[2]), data.getDrawPartHeight(m_iRands[3]));
                                m_rcWnd.width = 130;
                                m_rcWnd.width += Math.Max(data.getDrawPartWidth(m_iRands[0]), data.getDrawPartWidth(m_iRands[2]));
                                m_rcWnd.width += Math.Max(data.getDrawPartWidth(m_iRands[1]), data.getDrawPartWidth(m_iRands[3]));
                            }
                        }
                    }
                    m_dataChoice.Add(data);
                }
                break;
            case QUIZ_TYPE.QT_ALLPAE:
                {
                    m_rcWnd.width = 572;
                    m_rcWnd.height += 78 + 273 + 76;
                    // QT_ALLPAE needs an answer image; without one the method stops before
                    // choosing a window position.
                    if (0 == quiz.choiceImageStr.Count)
                    {
                        CUtil.LogError("CUiTutoQuiz :: setQuiz => Type:" + m_eQuizType + ", Quiz:" + quiz.quizId + ", Must Have Answer!!");
                        return;
                    }

                    CSceneTutorial.CImageData data = new CSceneTutorial.CImageData();
                    data.setData(quiz.choiceImageStr[0], true);
                    m_dataChoice.Add(data);
                    // Clears toggles left over from an earlier QT_ALLPAE quiz.
                    m_paeList.initChecks();
                }
                break;
            case QUIZ_TYPE.QT_4CHOICEVERTICAL:
                {
                    m_iAnswer = quiz.answer;
                    m_rcWnd.width = 100;
                    m_rcWnd.height += 71;    // Title + TilePic 1Line + TitleToImage
                    m_rcWnd.height += 138;      // ImageTop + ImageBottom + ImageGap
                    int iMaxWidth = 0;
                    // Each choice is its own image, stacked vertically. The window height sums
                    // their heights, and the width fits the widest one measured with a gap of 5,
                    // the same gap WndQuiz uses to center each one.
                    for (int i = 0; i < quiz.choiceImageStr.Count; ++i)
                    {
                        CSceneTutorial.CImageData data = new CSceneTutorial.CImageData();
                        data.setData(quiz.choiceImageStr[i], true);
                        m_dataChoice.Add(data);
                        int iWidth = data.getDrawWidth(5);
                        if (iMaxWidth < iWidth)
                            iMaxWidth = iWidth;
                        m_rcWnd.height += data.getDrawHeight();
                    }
                    m_rcWnd.width += iMaxWidth;
                }
                break;
            case QUIZ_TYPE.QT_GAMEINFO:
                {
                    m_rcWnd.height += 139;
                    if (quiz.question_sub != null)
                    {
                        String[] delimiter = { "\\n" };
                        m_strQuestionSub = quiz.question_sub.Split(delimiter, StringSplitOptions.None);
                    }

                    if (quiz.question_sub_dora_image != null)
                        m_dataQuestionSubDora.setData(quiz.question_sub_dora_image, false);

                    if (quiz.question_sub_uradora_image != null)
                        m_dataQuestionSubUradora.setData(quiz.question_sub_uradora_image, false);

                    if (quiz.question_sub_image != null)
                    {
                        m_dataQuestionSub.setData(quiz.question_sub_image, true);
                        m_rcWnd.height += m_dataQuestionSub.getDrawHeight();
                    }
                    m_iAnswer = quiz.answer;
                    // 52 px on each side of the extra tile image; WndQuiz insets the inner box by
                    // 26 and the text by a further 26.
                    m_rcWnd.width = 52 + m_dataQuestionSub.getDrawWidth(5) + 52;
                    m_rcWnd.height += 159;
                    if (null != quiz.choiceTextStr)
                    {
                        String[] delimiter = { ", " };
                        m_strChoice = quiz.choiceTextStr.Split(delimiter, StringSplitOptions.None);
                        m_styButton.padding = new RectOffset(0, 0, (int)(22 / fontScale.x), 0);
                    }
                }
                break;

            default:
                CUtil.Log("CUiTutoQuiz :: setQuiz => Unexpected Quiz Type : " + m_eQuizType);
                break;
        }
        
        // Centers the window in the UI area from the width and height found above.
        m_rcWnd.x = (CUtil.UiWidth() - m_rcWnd.width) / 2.0f;
        m_rcWnd.y = (CUtil.UiHeigth() - m_rcWnd.height) / 2.0f;
    }


    /// <summary>
    /// Draws the current quiz every GUI pass. py is a running y cursor that moves down through
    /// question text, question image, game info and choices in the same order and by the same
    /// amounts setQuiz used for the height. Button clicks inside it call ViewGrade or toggle a
    /// tile.
    /// </summary>
    private void WndQuiz()
    {
        int x = (int)m_rcWnd.x;
        int y = (int)m_rcWnd.y;
        List<int> datas = null;
        int iGap = 0;
        int px = 0;
        int py = 0;
        GUI.Box(m_rcWnd, string.Empty, sceneTutorial.m_skinJRM.window);

        // Box
        Rect boxRect = new Rect(x + 16, y + 16, m_rcWnd.width - 32, m_rcWnd.height - 16 - 20);
        // QT_ALLPAE leaves 69 px under the inner box instead of 20, which makes room for the
        // submit button drawn below the tile grid.
        if (m_eQuizType == QUIZ_TYPE.QT_ALLPAE)
            boxRect.height = m_rcWnd.height - 16 - 69;
        GUI.Box(boxRect, string.Empty);

        switch (m_eQuizType)
        {
            case QUIZ_TYPE.QT_4CHOICE:
            case QUIZ_TYPE.QT_ALLPAE:
            default:
                py = y + 34;
                break;

            case QUIZ_TYPE.QT_4CHOICEVERTICAL:
            case QUIZ_TYPE.QT_GAMEINFO:
                py = y + 42;
                break;
        }

        // Text is drawn with the scaled matrix, so each rect passes through QuizFontScaleRect to
        // undo the scale on its position and size.
        QuizBeginFontScale();
        if (null != m_strQuestion)
        foreach (String str in m_strQuestion)
        {
            GUI.Label(QuizFontScaleRect(x + 16, py, m_rcWnd.width - 32, 20), str, m_styLabel);
            py += TEXT_LINE;
        }
        QuizEndFontScale();

        if (0 < m_dataQuestion.getDataCount())
        {
            // The total width is measured with a gap of 13 so it matches the px += 13 added after
            // each part, centering the row.
            int iTotalWidth = m_dataQuestion.getDrawWidth(13);
            px = x + (int)((m_rcWnd.width - iTotalWidth) / 2);
            py += 8;
            for (int i = 0; i < m_dataQuestion.getPartCount(); ++i)
            {
                switch (m_dataQuestion.getImageType())
                {
                    case CSceneTutorial.IMAGE_TYPE.IT_PAE:
                        px += m_dataQuestion.DrawPae(sceneTutorial.m_packPae, i, new Vector2(px, py), true);
                        break;
                    case CSceneTutorial.IMAGE_TYPE.IT_RICHIBONG:
                        datas = m_dataQuestion.getPartData(i);
                        foreach (int iRich in datas)
                        {
                            GUI.DrawTexture(new Rect(px, py, 50, 14), sceneTutorial.m_texRichBong[iRich]);
                            px += 50;
                        }
                        break;

                    case CSceneTutorial.IMAGE_TYPE.IT_BUTTON:
                        datas = m_dataQuestion.getPartData(i);
                        CUiButton scpButton = sceneTutorial.m_scpHud.GetUiButton();
                        foreach (int iButton in datas)
                        {
                            switch ((CUiButton.DECLARE_BUTTONS)iButton)
                            {
                                case CUiButton.DECLARE_BUTTONS.DB_RIICHI:
                                case CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE:
                                case CUiButton.DECLARE_BUTTONS.DB_AGARI:
                                    GUI.DrawTexture(new Rect(px, py, 116, 84), scpButton.GetbtnImg((CUiButton.DECLARE_BUTTONS)iButton));
                                    px += 116;
                                    break;

                                default:
                                    // Smaller buttons are aligned to the bottom of the question
                                    // image row: y + draw height - 64.
                                    GUI.DrawTexture(new Rect(px, py + m_dataQuestion.getDrawHeight() - 64, 86, 64), scpButton.GetbtnImg((CUiButton.DECLARE_BUTTONS)iButton));
                                    px += 86;
                                    break;
                            }

                        }
                        break;
                }

                px += 13;
            }
            py += m_dataQuestion.getDrawHeight() + 16;
            // Together with the 16 above and the 10 below, this moves py by the image height plus
            // 16, the same amount setQuiz added to the height.
            py -= 10;
        }
        py += 10;

        // GameInfo
        if (m_strQuestionSub != null)
        {
            int GameInfoBoxHeight = 97 + m_dataQuestionSub.getDrawHeight();
            GUI.Box(new Rect(x + 26 , py, m_rcWnd.width - 52, GameInfoBoxHeight), string.Empty, sceneTutorial.m_skinJRM.FindStyle("WindowIn"));
            // m_styLabel is shared with the question text, so the left alignment is undone after
            // these labels.
            m_styLabel.alignment = TextAnchor.UpperLeft;


            int GameInfoTextIndex = py + 16;
            QuizBeginFontScale();
            foreach (String str in m_strQuestionSub)
            {
                GUI.Label(QuizFontScaleRect(x + 26 + 26, GameInfoTextIndex, 430, 20), str, m_styLabel);
                GameInfoTextIndex += TEXT_LINE;
            }
            QuizEndFontScale();
            m_styLabel.alignment = TextAnchor.UpperCenter;

            // Both extra tiles are placed from the right edge of the window; the first sits 110 +
            // 11 px further left than the second.
            m_dataQuestionSubDora.DrawPae(sceneTutorial.m_packPae, 0, new Vector2(x + m_rcWnd.width - 220 - 11 - 52, py + 24), true);
            m_dataQuestionSubUradora.DrawPae(sceneTutorial.m_packPae, 0, new Vector2(x + m_rcWnd.width - 110 - 52, py + 24), true);

            m_dataQuestionSub.DrawPaes(sceneTutorial.m_packPae, new Vector2(x + 26 + 26, py + 73), true);

            // Moves past the game info box plus an 8 px gap before the choices.
            py += (GameInfoBoxHeight + 8);
        }

        // Box
        GUI.Box(new Rect(x + 26, py, m_rcWnd.width - 52, boxRect.height - (py - y - 16) - 10), string.Empty, sceneTutorial.m_skinJRM.FindStyle("WindowIn"));

        switch (m_eQuizType)
        {
            case QUIZ_TYPE.QT_4CHOICE:
                switch(m_dataChoice[0].getImageType())
                {
                    case CSceneTutorial.IMAGE_TYPE.IT_PAE:
                    {
                        px = x + 26 + 26;
                        py += 15;
                        int iSelectWidth = 0;
                        int iSelectHeight = 0;
                        int iHeightMargin = 0;
                        // For the 2 x 2 grid, iSelectWidth is the wider of the left column's parts
                        // and iSelectHeight is the taller part in the first row.
                        if (4 < m_dataChoice[0].getDataCount())
                        {
                            px = x + 26 + TEXT_LINE;
                            py += 10;

                            iSelectWidth = Math.Max(m_dataChoice[0].getDrawPartWidth(m_iRands[0]),
                                                          m_dataChoice[0].getDrawPartWidth(m_iRands[2]));
            
                            iSelectHeight = Math.Max(m_dataChoice[0].getDrawPartHeight(m_iRands[0]),
                                                           m_dataChoice[0].getDrawPartHeight(m_iRands[1]));
                            // A row shorter than the full image is drawn higher by the difference,
                            // while its button rect stays at py.
                            if (m_dataChoice[0].getDrawHeight() > iSelectHeight)
                            {
                                iHeightMargin = m_dataChoice[0].getDrawHeight() - iSelectHeight;
                            }
                        }
                        int width = 0;
                        int ipae = 0;
                        for (int i = 0; i < 4; ++i)
                        {
                            width = 0;
                            ipae = m_iRands[i];
                            // DrawPae returns the width it drew, and that width becomes the width
                            // of the transparent button on top of the tile.
                            width = m_dataChoice[0].DrawPae(sceneTutorial.m_packPae, ipae, new Vector2(px, py - iHeightMargin), true);
                            if (CGlobal.Button(new Rect(px, py, width, 64), string.Empty, m_stySelect))
                            {
                                // The shuffled slot maps back to the original choice, which is
                                // then compared one-based with m_iAnswer. Example: m_iRands = {2,
                                // 0, 3, 1} and m_iAnswer = 3: only the first slot is correct,
                                // since 2 + 1 = 3.
                                ViewGrade((m_iRands[i] + 1) == m_iAnswer);
                            }
                            if (4 < m_dataChoice[0].getDataCount())
                            {
                                // iGap counts the slots already drawn. After slot 0 it is odd, so
                                // px moves to the right column. After slot 1 it is 2, so px goes
                                // back to the left column, py moves down one row plus 28, and the
                                // second row's height and margin are worked out.
                                ++iGap;
                                px = (0 == (iGap % 2)) ? (x + 26 + TEXT_LINE) : (px + iSelectWidth + 28);
                                if (2 == iGap)
                                {
                                    py += (iSelectHeight + 28);
                                    iSelectHeight = Math.Max(m_dataChoice[0].getDrawPartHeight(m_iRands[2]),
                                                                  m_dataChoice[0].getDrawPartHeight(m_iRands[3]));
                                    iHeightMargin = 0;
                                    if (m_dataChoice[0].getDrawHeight() > iSelectHeight)
                                    {
                                        iHeightMargin = m_dataChoice[0].getDrawHeight() - iSelectHeight;
                                    }
                                }
                            }
                            else
                            {
                                // Single row: slots 80 px apart.
                                px += 80;
                            }
                        }
                    }
                    break;

                    case CSceneTutorial.IMAGE_TYPE.IT_RICHIBONG:
                    case CSceneTutorial.IMAGE_TYPE.IT_NONE:
                    {
                        px = x + 26 + 17;
                        py += 16;

                        int iRich = 0;
                        int iDi = 0;
                        for (int i = 0; i < 4; ++i)
                        {
                            iDi = m_iRands[i];
                            string strChoice = string.Empty;
                            // The length check uses the shuffled index m_iRands[i], the same one
                            // the array is read at, so missing choice strings show as empty.
                            if (null != m_strChoice && m_strChoice.Length > iDi)
                            {
                                strChoice = m_strChoice[iDi];
                            }
                            QuizBeginFontScale();
                            // Buttons are 65 + m_fChoiceWidth wide and step 80 + m_fChoiceWidth
                            // apart, leaving a 15 px gap.
                            if (CGlobal.Button(QuizFontScaleRect(px, py, (65 + m_fChoiceWidth), 60), strChoice, m_styButton))
                            {
                                ViewGrade((m_iRands[i] + 1) == m_iAnswer);
                            }
                            QuizEndFontScale();
                            // Draws only the first value of the choice's image part, 50 x 14, near
                            // the top of the button; it sits 6 px higher when the button also has
                            // text.
                            if (m_dataChoice[0].getPartCount() > iDi)
                            {
                                Rect r = new Rect(px + 33 - TEXT_LINE, py + 23, 50, 14);
                                if (strChoice != string.Empty)
                                    r.y = py + 17;

                                datas = m_dataChoice[0].getPartData(iDi);
                                GUI.DrawTexture(r, sceneTutorial.m_texRichBong[datas[0]]);

                            }

                            px += 80 + (int)m_fChoiceWidth;
                        }
                    }
                    break;
                }
                break;

            case QUIZ_TYPE.QT_ALLPAE:
                {
                    px = x + 26 + 17;
                    py += 17;
                    // Tiles are 47 x 64 and step 55 px. A row wraps once the next tile would cross
                    // the inner box's right edge, 72 px lower. With a 572 px window that is 9 per
                    // row, so the 34 tiles fill rows of 9, 9, 9 and 7.
                    Rect rectChoice = new Rect(px, py, 47, 64);
                    for (int i = 0, iCount = m_paeList.getPaeCount(); i < iCount; ++i)
                    {
                        sceneTutorial.m_packPae.Draw((int)m_paeList.getPae(i), (int)rectChoice.x, (int)rectChoice.y, false);
                        // Each click toggles the tile; nothing is graded until submit.
                        if (CGlobal.Button(rectChoice, string.Empty, m_stySelect))
                        {
                            m_paeList.turnCheck(i);
                        }
                        if (m_paeList.getCheck(i))
                        {
                            GUI.DrawTexture(rectChoice, m_texSelect);
                        }
                        rectChoice.x += 55;
                        if (rectChoice.x + 64 > boxRect.x + boxRect.width)
                        {
                            rectChoice.x = x + 26 + 17;
                            rectChoice.y += 72;
                        }
                    }
                    // Submit sits 328 px below the top of the choice box.
                    if (CGlobal.Button(new Rect(x + 223, py - 17 + 328, 106, 46), CStringTable.GetString("ST_TUTO_QUIZ_SUBMIT")))
                    {
                        // The answer is the raw values of the choice image, compared with the
                        // UI_PAE values of the checked tiles cast to int.
                        ViewGrade(m_paeList.isCorrect(m_dataChoice[0].getPureData()));
                    }
                }
                break;

            case QUIZ_TYPE.QT_4CHOICEVERTICAL:
                {
                    switch (m_dataChoice[0].getImageType())
                    {
                        case CSceneTutorial.IMAGE_TYPE.IT_PAE:
                            {
                                py += 24;

                                int width = 0;
                                int height = 0;
                                int ipae = 0;
                                for (int i = 0; i < 4; ++i)
                                {
                                    ipae = m_iRands[i];
                                    // Slot i shows choice image m_iRands[i], so m_dataChoice must
                                    // hold at least four entries. Each image is centered with the
                                    // same gap of 5 setQuiz used to size the window.
                                    width = m_dataChoice[ipae].getDrawWidth(5);
                                    height = m_dataChoice[ipae].getDrawHeight();
                                    px = x + ((int)m_rcWnd.width - width) / 2;
                                    m_dataChoice[ipae].DrawPaes(sceneTutorial.m_packPae, new Vector2(px, py), true);
                                    if (CGlobal.Button(new Rect(px, py, width, height), string.Empty, m_stySelect))
                                    {
                                        ViewGrade((m_iRands[i] + 1) == m_iAnswer);
                                    }
                                    py += (height + 30);
                                }
                            }
                            break;
                    }
                }
                break;

            case QUIZ_TYPE.QT_GAMEINFO:
                {
                    px = x + 26 + 30;
                    py += 30;


                    int GameInfoQuestionMaxLength = 678;
                    int Gap = 0;
                    // When the extra tile image is wider than 678, the overflow is spread over the
                    // buttons. Example: width 718 gives (718 - 658 + 20) / 4 = 20, so buttons step
                    // 190 instead of 170.
                    if (m_dataQuestionSub.getDrawWidth(5) > GameInfoQuestionMaxLength)
                    {
                        Gap = m_dataQuestionSub.getDrawWidth(5) - (GameInfoQuestionMaxLength - 20) + 20;
                        Gap /= 4;
                    }



                    int ipae = 0;
                    string iPaeName = string.Empty;
                    for (int i = 0; i < 4; ++i)
                    {
                        ipae = m_iRands[i];
                        iPaeName = string.Empty;
                        if (null != m_strChoice && m_strChoice.Length > ipae)
                        {
                            iPaeName = m_strChoice[ipae];
                        }
                        QuizBeginFontScale();
                        // 156 x 62 buttons placed 170 px apart plus Gap.
                        if (CGlobal.Button(QuizFontScaleRect(px, py, 156, 62), iPaeName, m_styButton))
                        {
                            ViewGrade((m_iRands[i] + 1) == m_iAnswer);
                        }
                        QuizEndFontScale();
                        px += 170 + Gap;
                    }
                }
                break;

            default:
                CUtil.Log("CUiTutoQuiz :: WndQuiz => Unexpected Quiz Type : " + m_eQuizType);
                break;
        }
    }

    /// <summary>
    /// Only the first answer for a result image counts; later clicks return early until OnGUI
    /// clears m_texGrade. Every graded answer raises m_iQuizAll, and correct ones also raise
    /// m_iQuizOk.
    /// </summary>
    private void ViewGrade(bool correcct)
    {
        if (null != m_texGrade)
        {
            // 정답선택한 상태에서 다른 버튼이 눌림...;
            return;
        }

        string imagePath = "UiImage/common/UiTutorial/Quiz/";
        if (correcct)
        {
            m_texGrade = CResourceManager.Instance.Load(imagePath + "quiz_answer_O", "png") as Texture2D;
            ++m_iQuizOk;
        }
        else
        {
            m_texGrade = CResourceManager.Instance.Load(imagePath + "quiz_answer_X", "png") as Texture2D;
        }
        m_iQuizAll++;
        // Two seconds: one second fully shown, then one second fading in OnGUI.
        m_fTime = 2.0f;
    }

    /// <summary>
    /// Replaces each placeholder with its counter and resets only the counters whose placeholder
    /// was present. Example: "%quizok/%quizall" with 3 correct out of 5 gives "3/5" and clears
    /// both.
    /// </summary>
    public string SetQuizOkCount(string str)
    {
        string rstStr = str;
        if (rstStr.Contains("%quizall") == true)
        {
            rstStr = rstStr.Replace("%quizall", m_iQuizAll.ToString());
            m_iQuizAll = 0;
        }

        if (rstStr.Contains("%quizok") == true)
        {
            rstStr = rstStr.Replace("%quizok", m_iQuizOk.ToString());
            m_iQuizOk = 0;
        }
        return rstStr;
    }

    /// <summary>
    /// Saves the current matrix and scales around the screen origin; each call needs a matching
    /// QuizEndFontScale, and a nested call would overwrite the saved matrix.
    /// </summary>
    private void QuizBeginFontScale()
    {
        m_preMat = GUI.matrix;
        GUIUtility.ScaleAroundPivot(fontScale, Vector2.zero);
    }

    private void QuizEndFontScale()
    {
        GUI.matrix = m_preMat;
    }

    /// <summary>
    /// Divides every value by the scale so the scaled matrix maps it back to the given pixels.
    /// Example: left 130 becomes 101.1, then is drawn at 101.1 * 1.2857 = 130. Only the x component
    /// is used because both components are equal.
    /// </summary>
    private Rect QuizFontScaleRect(float left, float top, float width, float height)
    {
        Rect rst = new Rect(
                        left / fontScale.x,
                        top / fontScale.x,
                        width / fontScale.x,
                        height / fontScale.x
                   );
        return rst;
    }
}
