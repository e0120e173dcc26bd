using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// runs the game: never beside another test that runs it or its server stand-ins
[Collection("Servers")]
public class LectureTests
{
	// From the lobby's main page: the lecture's welcome, the chapter list, chapter 1, to the talk branch.
	const string WELCOME = "click 480 411\nwait 4\n";
	const string TO_CHAPTER_LIST = WELCOME + "click 905 401\nwait 2\n";
	const string TO_BRANCH = "click 480 144\nwait 7\nclick 905 401\nwait 3\nclick 905 401\nwait 1\n";
	// Next to the quiz; the three dragon cells of the all-tiles quiz, then its submit button.
	const string TO_QUIZ = "click 905 401\nwait 1\n";
	const string DRAGONS = "click 480 423\nclick 535 423\nclick 590 423\n";
	const string SUBMIT = "click 470 509\nframes 2\n";
	// Past the quiz mark, the last talk of the intro, the scene's intro and the teacher's cue on the draw.
	const string TO_DISCARD = "wait 3\nclick 905 401\nwait 6\nclick 905 401\nwait 6\nclick 905 401\nwait 3\n";
	// Two taps on a hand tile, each held a few frames as a finger's tap is (the lecture ignores a one-frame tap);
	// the drawn red dragon stands apart at the right end of the hand, the 1 of characters is the first tile.
	const string DISCARD_DRAGON = "drag 920 590 920 590\ndrag 920 590 920 590\nwait 4\n";
	const string DISCARD_FIRST = "drag 40 590 40 590\ndrag 40 590 40 590\nwait 4\n";

	[Fact]
	public void Lecture_BranchQuizAndRightDiscard_ClearTheChapter_AndTheMarkStaysForTheNextRun()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "lecture-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			List<string> log = new List<string>();
			List<string> first = HostTests.RunHost(prefs, "wait 3\nclick 480 417\nclick 480 545\nwait 2\n" + WELCOME + "screen\nclick 905 401\nwait 2\nscreen\n"
				+ TO_BRANCH + "screen\nclick 480 232\nwait 3\nscreen\n"
				+ TO_QUIZ + DRAGONS + SUBMIT + "screen\n"
				+ TO_DISCARD + DISCARD_DRAGON + "screen\nclick 905 401\nwait 4\nscreen\nclick 480 547\nwait 3\nscreen\nquit\n", log);
			Assert.Equal(8, first.Count);
			Assert.Contains("text \"Welcome to the mahjong lecture!\"", first[0]);
			Assert.Contains("texture tutorial_dialog_button_next_normal ", first[0]);
			Assert.DoesNotContain("lobby_menu_lecture", first[0]);
			Assert.Contains("text \"Mahjong basics\"", first[1]);
			Assert.DoesNotContain("tutorial_list_clear", first[1]);
			Assert.Contains("text \"No, tell me.\"", first[2]);
			Assert.Contains("text \"Characters, circles and bamboos, 1 to 9.\"", first[3]);
			Assert.Contains("texture quiz_answer_O ", first[4]);
			Assert.Contains("text \"Well done! Now you wait for 1 or 4 of bamboos.\"", first[5]);
			Assert.Contains("texture tutorial_list_clear ", first[6]);
			Assert.Contains("texture lobby_menu_lecture ", first[7]);
			HostTests.AssertResourcesLoaded(log);

			List<string> second = HostTests.RunHost(prefs, "wait 3\n" + TO_CHAPTER_LIST + "screen\nquit\n");
			Assert.Single(second);
			Assert.Contains("texture tutorial_list_clear ", second[0]);
		}
		finally
		{
			if (Directory.Exists(prefs))
				Directory.Delete(prefs, true);
		}
	}

	[Fact]
	public void Lecture_OtherBranch_WrongQuizAnswer_AndWrongDiscard_GetTheTeachersCorrection()
	{
		List<string> log = new List<string>();
		List<string> screens = HostTests.RunHostFromMainPage(TO_CHAPTER_LIST + TO_BRANCH + "click 480 152\nwait 3\nscreen\n"
			+ TO_QUIZ + "click 590 423\n" + SUBMIT + "screen\n"
			+ TO_DISCARD + DISCARD_FIRST + "screen\nquit\n", log);
		Assert.Equal(3, screens.Count);
		Assert.Contains("text \"Good, then a question.\"", screens[0]);
		Assert.Contains("texture quiz_answer_X ", screens[1]);
		Assert.Contains("text \"Not that one. The red dragon is the lone tile.\"", screens[2]);

		// the server turns the discard down: it is sent, never dealt out
		string all = string.Join("\n", log);
		Assert.Contains("sending discard (tile: 0)", all);
		Assert.DoesNotContain("SERVER->C MJCMD_GUK_DISCARD\n", all + "\n");
	}
}
