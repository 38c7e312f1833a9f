/*
 * Builds the menu level and drives its cursor with keys, mouse hover and press. For each item it
 * checks the log, the level asked for and the quit flag.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	GameObject cursor;

	public MenuTests ()
	{
		Levels.Build (0);
		cursor = Find ("cursor");
	}

	[Fact]
	public void KeysMoveTheCursorWrappingBothWaysAndReturnActivates ()
	{
		Frames (1);
		Assert.Equal (2, cursor.transform.position.y);
		Frames (1, KeyCode.UpArrow);
		// Up from Start at the top wraps round to Exit at -2.
		Assert.Equal (-2, cursor.transform.position.y);
		Assert.Equal (-2, cursor.transform.position.x);
		Frames (1, KeyCode.S);
		Assert.Equal (2, cursor.transform.position.y);
		Frames (4, KeyCode.DownArrow);
		Frames (1, KeyCode.W);
		// S wrapped to Start at 2, four downs reached Exit at -2, and W came up to Credits at -1.
		Frames (1, KeyCode.Return);
		Assert.Contains ("SHOWING CREDITS", Printed);
	}

	[Fact]
	public void HoveringMovesTheCursorAndAClickChoosesTheSide ()
	{
		Frames (1);
		Find ("Black").SendMessage ("OnMouseEnter");
		Assert.Equal (0, cursor.transform.position.y);
		Find ("Black").SendMessage ("OnMouseDown");
		Frames (1);
		Assert.Equal ("Black", PlayerPrefs.GetString ("playerType"));
		// loaded holds the level that Frame last handed to build.
		Assert.Equal (1, loaded);
	}

	[Theory]
	[InlineData ("Start", "Starting Game!", 1)]
	[InlineData ("Credits", "SHOWING CREDITS", -1)]
	[InlineData ("Exit", "EXITING GAME", -1)]
	public void AnActivatedItemDoesItsJob (string item, string log, int level)
	{
		Frames (1);
		Find (item).SendMessage ("OnMouseDown");
		Frames (1);
		Assert.Contains (log, Printed);
		Assert.Equal (level, loaded);
		Assert.Equal (item == "Exit", Application.quit);
	}

	[Fact]
	public void BackGoesToTheMenu ()
	{
		Levels.Build (1);
		Frames (1, KeyCode.Return);
		Assert.Equal (0, loaded);
	}
}
