using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	[Fact]
	public void KeysMoveTheCursorWrappingBothWaysAndReturnActivates ()
	{
		var cursor = new GameObject ("cursor");
		cursor.transform.position = new Vector3 (-2, 9, 0);
		var menu = Selector (cursor);
		Item<StartGameScript> (menu, 2);
		Item<ShowCredits> (menu, 1);
		Item<ExitGameScript> (menu, 0);
		Frames (1);
		Assert.Equal (2, cursor.transform.position.y);
		Frames (1, KeyCode.W);
		Assert.Equal (0, cursor.transform.position.y);
		Assert.Equal (-2, cursor.transform.position.x);
		Frames (1, KeyCode.S);
		Assert.Equal (2, cursor.transform.position.y);
		Frames (1, KeyCode.DownArrow);
		Frames (1, KeyCode.Return);
		Assert.Contains ("SHOWING CREDITS", output.ToString ());
		Frames (1, KeyCode.UpArrow);
		Frames (1, KeyCode.KeypadEnter);
		Assert.Equal (1, loaded);
	}
}
