/*
 * Tests for drop-down, counting-text, money display, tweening toggle, progress bar, fill slot,
 * button scale, scroll adjuster, on/off, three-state button and sprite-size components, each built
 * in code and driven through Host.Frame and Host.Run. The constructor resets state before each
 * test. Small helpers build RectTransforms, set private fields by reflection, dispatch pointer
 * events and create sprites. DropDown assembles a full drop-down hierarchy and stores its canvas
 * in a shared field for later asserts. Nearly every test ends by checking that Host.exceptions is
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// The UI controls, each built as its scene would hold it and driven through the host's frames.
public class UiControlsTests
{
	/// <summary>
	/// xUnit creates a new instance for every fact, so this runs before each test; restoring
	/// timeScale matters because several tests set it to 0.
	/// </summary>
	public UiControlsTests() { Make.Fresh(); Time.timeScale = 1; }

	/// <summary>
	/// GetField with Instance|NonPublic does not return private fields declared on a base class, so
	/// the named field must live on the concrete type; a wrong name gives null and a
	/// NullReferenceException.
	/// </summary>
	static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);

	static RectTransform Rect(string name, Transform parent, float w = 100, float h = 100)
	{
		// Creating the GameObject with typeof(RectTransform) makes its transform a RectTransform,
		// so the cast holds; a null parent leaves it at the scene root.
		var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
		rt.SetParent(parent, false);
		// Default anchors coincide at the centre, so sizeDelta equals the rect size here, e.g. 160
		// by 30 for the select row.
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	/// <summary>
	/// ExecuteEvents.Execute calls the handlers of type T on this one GameObject only, without
	/// bubbling to parents; the event carries only position and delta.
	/// </summary>
	static void Send<T>(Component c, ExecuteEvents.EventFunction<T> f, Vector2 position = default, Vector2 delta = default) where T : IEventSystemHandler =>
		ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current) { position = position, delta = delta }, f);

	/// <summary>
	/// The sprite covers the whole texture, so its size is exactly w by h pixels, which the
	/// size-setter tests compare against.
	/// </summary>
	static Sprite Sprite(int w, int h) => UnityEngine.Sprite.Create(new Texture2D(w, h, TextureFormat.RGBA32, false), new UnityEngine.Rect(0, 0, w, h), Vector2.one * 0.5f);

	// ---- DropDownItem and DropDownItemElement ----

	Canvas canvas;

	/// <summary>
	/// Used for both the 30-high select row and the 20-high row prefab; the label and check image
	/// go into private fields that the drop-down code reads.
	/// </summary>
	DropDownItemElement Row(string name, Transform parent, float h)
	{
		var e = Rect(name, parent, 160, h).gameObject.AddComponent<DropDownItemElement>();
		Set(e, "elementText", Make.Add<Text>(name + " label", e.transform));
		Set(e, "checkImage", Make.Add<Image>(name + " check", e.transform));
		return e;
	}

	/// canvas / panel / dd { select (button: ToggleFold), mask (button: ToggleFold), menu (rows), arrow }
	DropDownItem DropDown(params string[] items)
	{
		// The canvas is kept in a field so the first test can check that the open drop-down sits
		// under it.
		canvas = Make.Add<Canvas>("canvas");
		var panel = Rect("panel", canvas.transform);
		// This sibling puts the drop-down at sibling index 1, which the first test expects it to
		// return to after folding.
		Rect("sibling", panel);
		var dd = Rect("dd", panel).gameObject.AddComponent<DropDownItem>();
		dd.selectValue = Row("select", dd.transform, 30);
		// The select row and the background mask both call ToggleFold, so clicking either one
		// opens or closes the menu.
		dd.selectValue.gameObject.AddComponent<Button>().onClick.AddListener(dd.ToggleFold);
		dd.menuBgMask = Rect("mask", dd.transform);
		dd.menuBgMask.gameObject.AddComponent<Button>().onClick.AddListener(dd.ToggleFold);
		dd.itemButtonRoot = Rect("menu", dd.transform);
		// The menu's alpha is read from this CanvasGroup while it opens.
		dd.itemButtonRoot.gameObject.AddComponent<CanvasGroup>();
		dd.itemPrefab = Row("row", dd.itemButtonRoot, 20);
		dd.foldArrowFlag = Rect("arrow", dd.transform);
		// Only the list is set here; no rows exist until Init runs or AutoInit builds them during
		// frames.
		dd.itemList = items.ToList();
		return dd;
	}

	/// Each row's button toggles it, and its toggleEvent hands it to the drop-down (the prefab's wiring).
	static void WireRows(DropDownItem dd)
	{
		// Rows that already have a Button are skipped, so calling this again after a rebuild wires
		// only the new rows.
		foreach (var row in dd.itemButtons.Where(r => r.GetComponent<Button>() == null))
		{
			row.gameObject.AddComponent<Button>().onClick.AddListener(row.Toggle);
			row.toggleEvent.AddListener(() => dd.OnElementToggle(row));
		}
	}

	[Fact]
	public void DropDownOpensPicksRaisesItsEventAndFolds()
	{
		var dd = DropDown("A", "B", "C");
		var panel = dd.transform.parent;
		dd.AutoInit = true;
		// With AutoInit set, three frames are given for the drop-down to build its rows before
		// they are wired.
		Host.Frame(3);
		WireRows(dd);
		var raised = new List<string>();
		dd.ValueChangeEvent.AddListener(d => raised.Add(d.Value));
		Assert.Equal("A", dd.Value);
		Assert.Equal("A", dd.selectValue.text);
		Assert.Equal(new[] { "A", "B", "C" }, dd.itemButtons.Select(b => b.name));
		// Row 1 at y -50 fits rows laid out downwards after the 30-high select row: 30 + 20 × 1 =
		// 50.
		Assert.Equal(new Vector3(0, -50), dd.itemButtons[1].elementRect.anchoredPosition3D);
		Host.Frame();
		// One more frame leaves the menu folded, with its scale y at 0.
		Assert.Equal(0, dd.itemButtonRoot.localScale.y);

		Make.Click(dd.selectValue.GetComponent<Button>());
		// 0.6 s gives the opening tween time to finish before scale and alpha are checked.
		Host.Run(0.6f);
		Assert.False(dd.foldFlag);
		Assert.Equal(1, dd.itemButtonRoot.localScale.y, 3);
		Assert.Equal(1, dd.itemButtonRoot.GetComponent<CanvasGroup>().alpha, 3);
		Assert.True(dd.menuBgMask.gameObject.activeSelf);
		// While open, the drop-down is expected to move from the panel to directly under the
		// canvas.
		Assert.Same(canvas.transform, dd.transform.parent);

		// Picking B raises ValueChangeEvent once, updates the select row's text and leaves only
		// row 1 switched on.
		Make.Click(dd.itemButtons[1].GetComponent<Button>());
		Assert.Equal("B", dd.Value);
		Assert.Equal(new[] { "B" }, raised);
		Assert.Equal("B", dd.selectValue.text);
		Assert.Equal(new[] { false, true, false }, dd.itemButtons.Select(b => b.isOn));

		Make.Click(dd.menuBgMask.GetComponent<Button>());
		Host.Run(0.6f);
		Assert.True(dd.foldFlag);
		Assert.Equal(0, dd.itemButtonRoot.localScale.y, 3);
		Assert.False(dd.menuBgMask.gameObject.activeSelf);
		Assert.Same(panel, dd.transform.parent);
		// After folding, it is back in the panel at its old index, after the sibling.
		Assert.Equal(1, dd.transform.GetSiblingIndex());
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Error"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DropDownRebuildKeepsASurvivingValueAndDropsExtraRows()
	{
		var dd = DropDown("A", "B", "C");
		int raised = 0;
		dd.ValueChangeEvent.AddListener(d => raised++);
		// Init with a value selects C without raising ValueChangeEvent, as the final raised == 0
		// check shows.
		dd.Init("C");
		dd.Init(new List<string> { "B", "C" });
		// Unity destroys objects at the end of a frame, so the dropped third row only leaves the
		// hierarchy after this frame.
		Host.Frame();
		// C survives the rebuild to B, C, so the value stays C.
		Assert.Equal("C", dd.Value);
		Assert.Equal(new[] { "B", "C" }, dd.itemButtons.Select(b => b.text));
		// The prefab row also sits under the menu root, hence the minus one.
		Assert.Equal(2, dd.itemButtonRoot.childCount - 1);
		Assert.Equal(new[] { false, true }, dd.itemButtons.Select(b => b.isOn));
		dd.Init(new List<string> { "X", "Y", "Z", "W" });
		// C is not in the new list, so the value falls back to the first item, X.
		Assert.Equal("X", dd.Value);
		Assert.Equal(new[] { "X", "Y", "Z", "W" }, dd.itemButtons.Select(b => b.name));
		// Four 20-high rows plus the 30-high select row give a menu height of 110.
		Assert.Equal(80 + 30, dd.itemButtonRoot.rect.height);
		Assert.Equal(0, raised);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DropDownValueStaysInsideItsList()
	{
		var dd = DropDown();
		// The static Init fills the empty drop-down from the enum's names and selects Left, which
		// TryGetEnumValue then parses back.
		DropDownItem.Init(DropDownItem.DropDownDirction.Left, dd);
		WireRows(dd);
		var raised = new List<string>();
		dd.ValueChangeEvent.AddListener(d => raised.Add(d.Value));
		var dir = DropDownItem.DropDownDirction.Down;
		Assert.True(dd.TryGetEnumValue(ref dir));
		Assert.Equal(DropDownItem.DropDownDirction.Left, dir);

		// A value outside the list is refused with an error log naming it and raises no event; the
		// empty value is accepted and raised once.
		dd.Value = "Sideways";
		dd.Value = "";
		Assert.Equal(new[] { "" }, raised);
		Assert.Contains(Host.log, l => l.StartsWith("Error") && l.Contains("Value(Sideways)"));
		// When the value no longer parses, TryGetEnumValue returns false and leaves dir as it was.
		Assert.False(dd.TryGetEnumValue(ref dir));
		Assert.Equal(DropDownItem.DropDownDirction.Left, dir);

		// The select row is not a menu row, so passing it here raises nothing.
		dd.OnElementToggle(dd.selectValue);
		Assert.Equal(new[] { "" }, raised);
		// Clicking the current value's row a second time raises nothing more and leaves the row
		// on.
		Make.Click(dd.itemButtons[3].GetComponent<Button>());
		Make.Click(dd.itemButtons[3].GetComponent<Button>());
		Assert.Equal(new[] { "", "Right" }, raised);
		Assert.True(dd.itemButtons[3].isOn);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DropDownLaysItsRowsOutTowardsItsDirection()
	{
		var dd = DropDown("A", "B");
		dd.direction = DropDownItem.DropDownDirction.Up;
		dd.Init();
		// Upwards, the menu pivots at its bottom edge and row 1 sits at +50, mirroring the
		// downward layout; height is 30 + 20 × 2 = 70.
		Assert.Equal(new Vector2(0.5f, 0), dd.itemButtonRoot.pivot);
		Assert.Equal(new Vector3(0, 50), dd.itemButtons[1].elementRect.anchoredPosition3D);
		Assert.Equal(70, dd.itemButtonRoot.rect.height);
		// To the left, the pivot moves to the right edge and rows step by their 160 width: row 1
		// at -(160 + 160) = -320, total width 3 × 160 = 480.
		dd.UpdateSizeInfo(DropDownItem.DropDownDirction.Left);
		Assert.Equal(new Vector2(1, 0.5f), dd.itemButtonRoot.pivot);
		Assert.Equal(new Vector3(-320, 0), dd.itemButtons[1].elementRect.anchoredPosition3D);
		Assert.Equal(480, dd.itemButtonRoot.rect.width);
		dd.ToggleFold(false);
		Host.Run(0.6f);
		Assert.Equal(Vector3.one, dd.itemButtonRoot.localScale);
		dd.ToggleFold(true);
		Host.Run(0.6f);
		// Folding while laid out to the left shrinks only x, the axis the menu opens along.
		Assert.Equal(new Vector3(0, 1, 1), dd.itemButtonRoot.localScale);
		Assert.Empty(Host.exceptions);
	}

	// ---- TextChangeAnimation ----

	[Fact]
	public void TextChangeAnimationCountsUpOverItsTime()
	{
		var text = Make.Add<Text>("coins");
		text.text = "100";
		var anim = text.gameObject.AddComponent<TextChangeAnimation>();
		int ended = 0;
		anim.ChangeNum(200, () => ended++);
		Host.Run(0.5f);
		// Counting from 100 to 200 is expected to be about halfway after 0.5 s, so the default run
		// lasts about one second.
		Assert.InRange(int.Parse(text.text), 145, 155);
		Host.Run(0.6f);
		Assert.Equal("200", text.text);
		Assert.Equal(1, ended);
		// After the final number, the callback has run once and isStartChange is cleared.
		Assert.False(anim.isStartChange);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TextChangeAnimationRetargetsAndIgnoresItsOwnNumber()
	{
		var text = Make.Add<Text>("coins");
		text.text = "100";
		var anim = text.gameObject.AddComponent<TextChangeAnimation>();
		int ended = 0;
		// A target equal to the shown number calls the callback at once and starts no count.
		anim.ChangeNum(100, () => ended++);
		Assert.Equal(1, ended);
		Host.Run(0.5f);
		Assert.False(anim.isStartChange);
		anim.ChangeNum(200);
		Host.Run(0.5f);
		// The new target replaces the running one and its callback is not called; after 0.5 s the
		// text stood near 150, and half the next second from 150 to 300 gives about 225.
		anim.ChangeNum(300, () => ended++);
		Host.Run(0.5f);
		Assert.InRange(int.Parse(text.text), 220, 230);
		Host.Run(0.6f);
		Assert.Equal("300", text.text);
		Assert.Equal(2, ended);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TextChangeAnimationBySpeedStepsFasterAndStopsOnTheTarget()
	{
		var text = Make.Add<Text>("coins");
		text.text = "100";
		var anim = text.gameObject.AddComponent<TextChangeAnimation>();
		anim.isSpeedIncrease = true;
		anim.speed = 600;
		anim.soundName = "Count";
		MasterAudio.PlayedSounds.Clear();
		// Counting down from the shown 100 to 5, with "-" shown before each number.
		anim.ChangeNum("-", 5);
		var shown = new List<string>();
		for (int i = 0; i < 4; i++) { Host.Frame(); shown.Add(text.text); }
		// The steps are 10, 20 and 30, growing by the same amount each frame; the fourth would
		// pass 5, so it stops on the target instead.
		Assert.Equal(new[] { "-90", "-70", "-40", "-5" }, shown);
		Assert.False(anim.isStartChange);
		// The count sound is played once for the whole run, not once per frame.
		Assert.Equal(new[] { "Count" }, MasterAudio.PlayedSounds);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TextChangeAnimationOnScaledTimeWaitsWhilePaused()
	{
		var text = Make.Add<Text>("coins");
		text.text = "0";
		var anim = text.gameObject.AddComponent<TextChangeAnimation>();
		anim.ignoreTimeScale = false;
		// ReInitState sets the shown number to 10 before the count starts.
		anim.ReInitState(10, true);
		Time.timeScale = 0;
		anim.ChangeNum(20, null, false, 0.5f);
		// With ignoreTimeScale off and timeScale 0, a whole second passes without the number
		// moving.
		Host.Run(1f);
		Assert.Equal("10", text.text);
		Time.timeScale = 1;
		// Once time runs again, 0.55 s covers the 0.5 s duration passed to ChangeNum.
		Host.Run(0.55f);
		Assert.Equal("20", text.text);
		Assert.Empty(Host.exceptions);
	}

	// ---- NumberShowWithAnim (moneyShow) ----

	[Fact]
	public void MoneyShowCountsUpToTheNewMoney()
	{
		MasterAudio.PlayedSounds.Clear();
		Main.Sington().GetUserData().money = 100;
		var text = Make.Add<Text>("money");
		// AddComponent on an active object runs OnEnable at once, before the text field is
		// assigned; keeping the object inactive lets OnEnable see the text when it is re-enabled.
		text.gameObject.SetActive(false);
		text.gameObject.AddComponent<moneyShow>().text = text;
		text.gameObject.SetActive(true);
		Assert.Equal("100", text.text);

		Main.EarnMoney(200, false);
		Host.Run(0.55f);
		// The reward sound is expected within 0.55 s of earning.
		Assert.Contains("GetReward", MasterAudio.PlayedSounds);
		Host.Run(0.5f);
		// Part-way through, the count lies between 100 and 300; by about 1.65 s it has reached
		// 300.
		Assert.InRange(int.Parse(text.text), 150, 250);
		Host.Run(0.6f);
		Assert.Equal("300", text.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MoneyShowTakesNoNewValueWhileItCounts()
	{
		Main.Sington().GetUserData().money = 100;
		var text = Make.Add<Text>("money");
		text.gameObject.SetActive(false);
		text.gameObject.AddComponent<moneyShow>().text = text;
		text.gameObject.SetActive(true);
		Main.EarnMoney(200, false);
		Host.Run(0.8f);
		// The second earning arrives while the first count is still running.
		Main.EarnMoney(100, false);
		var shown = new List<int>();
		for (int i = 0; i < 180; i++) { Host.Frame(); shown.Add(int.Parse(text.text)); }
		Assert.Contains(300, shown);
		// The count reaches 300 first, never jumping towards 400 on the way, and only then goes on
		// to 400.
		Assert.InRange(shown.TakeWhile(v => v != 300).Max(), 290, 305);
		Assert.Equal(400, shown.Last());
		Assert.Empty(Host.exceptions);
	}

	// ---- ToggleItem ----

	[Fact]
	public void ToggleItemEasesBetweenItsTwoValues()
	{
		var panel = Make.Add<Image>("panel");
		var item = panel.gameObject.AddComponent<ToggleItem>();
		item.tweenItemRoot = panel.transform;
		item.itemType = ToggleItem.ItemType.AnchoredPosition3D;
		item.showValue = Vector3.zero;
		item.hideValue = new Vector3(0, -300);
		item.showSpeed = 600;
		item.hideSpeed = 300;
		// SetToHideValue places the panel at hideValue at once, with no tween.
		item.SetToHideValue();
		Assert.Equal(-300, panel.rectTransform.anchoredPosition.y);

		item.Toggle(true);
		Host.Run(0.25f);
		// showSpeed is in units per second: 0.25 s at 600 covers 150 of the 300 units.
		Assert.Equal(-150, panel.rectTransform.anchoredPosition.y, 0);
		Host.Run(0.3f);
		Assert.Equal(0, panel.rectTransform.anchoredPosition.y);
		// InActioning reports true once the shown value is reached.
		Assert.True(ToggleItem.InActioning(item));

		item.ToggleInverse();
		Host.Run(0.5f);
		// Hiding runs at hideSpeed 300, so 0.5 s covers about 150 units, to near -150.
		Assert.InRange(panel.rectTransform.anchoredPosition.y, -160, -145);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ToggleItemTurnsThroughItsOwnAnglesAndSnapsWithoutTween()
	{
		var arrow = new GameObject("arrow").AddComponent<ToggleItem>();
		arrow.tweenItemRoot = arrow.transform;
		arrow.itemType = ToggleItem.ItemType.LocalEulerAngle;
		arrow.showValue = new Vector3(0, 0, -90);
		arrow.showSpeed = 90;
		// The null entry in the list is skipped without an exception.
		ToggleItem.Toggle(new List<ToggleItem> { arrow, null }, true);
		Host.Run(0.5f);
		// At 90° per second, 0.5 s turns 45° towards -90; localEulerAngles reports it as 315,
		// within 0 to 360.
		Assert.Equal(315, arrow.transform.localEulerAngles.z, 1);
		Assert.False(ToggleItem.InActioning(arrow));
		Host.Run(0.6f);
		Assert.Equal(270, arrow.transform.localEulerAngles.z, 1);
		// Mid-turn InActioning is false; it becomes true once the -90° (270°) show angle is
		// reached.
		Assert.True(ToggleItem.InActioning(arrow));
		// The second argument skips the tween, so the arrow snaps straight to its default zero
		// hideValue.
		arrow.Toggle(false, true);
		Assert.Equal(0, arrow.transform.localEulerAngles.z, 1);
		Assert.Empty(Host.exceptions);
	}

	// ---- ProcessBar ----

	[Fact]
	public void ProcessBarFillsToTheGivenValue()
	{
		var bar = Make.Add<ProcessBar>("bar");
		bar.slotImage = Make.Add<Image>("fill", bar.transform);
		bar.tweenMoveSpeed = 1;
		bar.Fill(0.25f);
		// The first Fill is applied at once rather than tweened.
		Assert.Equal(0.25f, bar.slotImage.fillAmount);
		bar.Fill(0.75f);
		Host.Run(0.25f);
		// At a speed of 1 per second, 0.25 s moves the fill from 0.25 to 0.5.
		Assert.Equal(0.5f, bar.slotImage.fillAmount, 2);
		Host.Run(0.3f);
		Assert.Equal(0.75f, bar.slotImage.fillAmount, 4);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ProcessBarSnapsToItsUnitAndMapsItsRanges()
	{
		var bar = Make.Add<ProcessBar>("bar");
		bar.slotImage = Make.Add<Image>("fill", bar.transform);
		bar.fillAcountRange = new Vector2(0, 0.5f);
		bar.scaleIndicator = new GameObject("dot").transform;
		bar.endScale = new Vector3(2, 2, 2);
		bar.unit = 0;
		bar.withoutTween = true;
		// With unit 0 the value is kept as 0.123; mapped into the 0 to 0.5 range the fill is
		// 0.0615, and the indicator scales to 0.123 × 2 = 0.246.
		bar.Fill(0.12345f);
		Assert.Equal(0.123f, bar.GetFillValue(), 5);
		Assert.Equal(0.0615f, bar.slotImage.fillAmount, 4);
		Assert.Equal(0.246f, bar.scaleIndicator.localScale.x, 4);

		bar.withoutTween = false;
		bar.useLerp = true;
		bar.tweenMoveSpeed = 30;
		bar.Fill(0.923f);
		Host.Frame();
		// In lerp mode, one frame at speed 30 moves halfway from 0.0615 towards 0.4615 (0.923
		// mapped into the range), giving 0.2615.
		Assert.Equal(0.2615f, bar.slotImage.fillAmount, 4);
		Assert.Empty(Host.exceptions);
	}

	// ---- ImageSlot ----

	[Fact]
	public void ImageSlotFillsToTheGivenValue()
	{
		var slot = Make.Add<ImageSlot>("fuel");
		slot.text = Make.Add<Text>("label", slot.transform);
		slot.currentImage = Make.Add<Image>("fill", slot.transform);
		slot.currentTargetImage = Make.Add<Image>("target", slot.transform);
		slot.maxDelataSpeed = 1;
		slot.Init(100, 100);
		// The label shows value over maximum followed by the default trail t.
		Assert.Equal("0/100t", slot.text.text);
		Assert.Equal(0, slot.currentImage.fillAmount);

		slot.FreshInfo(50);
		// The target image jumps to the new fraction at once, while the current image follows.
		Assert.Equal(0.5f, slot.currentTargetImage.fillAmount);
		Host.Run(0.25f);
		// maxDelataSpeed 1 per second moves the current fill 0.25 in 0.25 s.
		Assert.Equal(0.25f, slot.currentImage.fillAmount, 2);
		Host.Run(0.3f);
		Assert.Equal(0.5f, slot.currentImage.fillAmount);
		Assert.Equal("50/100t", slot.text.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ImageSlotClampsWarnsInsideItsRangeAndFormatsItsText()
	{
		var slot = Make.Add<ImageSlot>("fuel");
		slot.text = Make.Add<Text>("label", slot.transform);
		slot.warningImage = Make.Add<Image>("warning", slot.transform);
		slot.warningFillValue = new Vector2(0, 0.2f);
		slot.onlyShowPercent = true;
		slot.strFormat = "f2";
		slot.trail = "";
		slot.Init(40, 40);
		Host.Frame();
		// At an empty slot the fraction lies in the 0 to 0.2 warning range, so the warning image
		// is full size.
		Assert.Equal(Vector3.one, slot.warningImage.rectTransform.localScale);
		slot.FreshInfo(60);
		Host.Frame(2);
		// 60 is over the maximum of 40, so the percent is clamped to 1 and shown as "1.00", and
		// the warning image scales to zero outside its range.
		Assert.Equal(1, slot.currentPercent);
		Assert.Equal("1.00", slot.text.text);
		Assert.Equal(Vector3.zero, slot.warningImage.rectTransform.localScale);
		// -5 is clamped to 0 and, with the second argument, shown at once without a frame.
		slot.FreshInfo(-5, true);
		Assert.Equal("0.00", slot.text.text);
		Assert.Empty(Host.exceptions);
	}

	// ---- ButtonScaleTween ----

	[Fact]
	public void ButtonScaleTweenGrowsOnPressAndReturnsOnRelease()
	{
		var button = Make.Add<Button>("play").gameObject.AddComponent<ButtonScaleTween>();
		// timeScale 0 still lets the press animate, so the tween runs on unscaled time.
		Time.timeScale = 0;
		Send(button, ExecuteEvents.pointerDownHandler);
		Host.Run(0.35f);
		Assert.Equal(1.1f, button.transform.localScale.x, 3);
		Send(button, ExecuteEvents.pointerUpHandler);
		Host.Run(0.35f);
		Assert.Equal(Vector3.one, button.transform.localScale);
		Assert.Empty(Host.exceptions);
	}

	// ---- ScrollRectAdjust ----

	ScrollRectAdjust ScrollView(float contentHeight)
	{
		// A 300 × 400 viewport over content anchored and pivoted at its top, scrolling vertically
		// only; 1000-high content can scroll 600.
		var view = Make.Add<ScrollRect>("view");
		((RectTransform)view.transform).sizeDelta = new Vector2(300, 400);
		view.content = Rect("content", view.transform, 300, contentHeight);
		view.content.anchorMin = view.content.anchorMax = view.content.pivot = new Vector2(0.5f, 1);
		view.content.anchoredPosition = Vector2.zero;
		view.horizontal = false;
		var adjust = view.gameObject.AddComponent<ScrollRectAdjust>();
		// Reset is called by hand here so the adjuster can pick up its references.
		adjust.Reset();
		return adjust;
	}

	[Fact]
	public void ScrollRectAdjustAsksForMoreWhenDraggedPastTheEnd()
	{
		var adjust = ScrollView(1000);
		int asked = 0;
		adjust.requestMoreContensEvent.AddListener(() => asked++);
		// A total of 605 puts the content 5 past its 600 limit, which asks for nothing.
		Send(adjust, ExecuteEvents.dragHandler, delta: new Vector2(0, 605));
		Host.Run(1f);
		Assert.Equal(0, asked);
		// At 615, 15 past the end, the request comes between 0.4 and 0.6 s later, and only once
		// while the content stays out of range.
		Send(adjust, ExecuteEvents.dragHandler, delta: new Vector2(0, 10));
		Host.Run(0.4f);
		Assert.Equal(0, asked);
		Host.Run(0.2f);
		Assert.Equal(1, asked);
		Host.Run(1f);
		Assert.Equal(1, asked);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ScrollRectAdjustRearmsInRangeAndChecksOnlyOneEnd()
	{
		var adjust = ScrollView(1000);
		int asked = 0;
		adjust.requestMoreContensEvent.AddListener(() => asked++);
		// Dragging past the start end never asks for more.
		Send(adjust, ExecuteEvents.dragHandler, delta: new Vector2(0, -50));
		Host.Run(1f);
		Assert.Equal(0, asked);
		Send(adjust, ExecuteEvents.dragHandler, delta: new Vector2(0, 675));
		Host.Run(0.6f);
		// Moving back to 595, inside the range, clears inOutRangeState so that going out again
		// asks a second time.
		Send(adjust, ExecuteEvents.dragHandler, delta: new Vector2(0, -30));
		Host.Frame();
		Assert.False(adjust.inOutRangeState);
		Send(adjust, ExecuteEvents.dragHandler, delta: new Vector2(0, 30));
		Host.Run(0.6f);
		Assert.Equal(2, asked);

		float width = 300, content = 500;
		var range = Vector2.zero;
		float free = 0, anchor = 0, pivot = 0;
		// The range spans content minus view, from -200 to 0; -211 lies 11 beyond -200, more than
		// the 10 allowed, so this returns true.
		Assert.True(ScrollRectAdjust.CheckAnchorPositionRange(ref range, ref free, ref anchor, ref pivot, -211, 10, true, width, content, 0, 0, 0));
		Assert.Equal(new Vector2(-200, 0), range);
		// 500 is far past the other end, yet this returns false, since only the -200 end is
		// checked.
		Assert.False(ScrollRectAdjust.CheckAnchorPositionRange(ref range, ref free, ref anchor, ref pivot, 500, 10, true, width, content, 0, 0, 0));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ScrollRectAdjustFadesItsScrollbarOut()
	{
		var adjust = ScrollView(1000);
		var group = Make.Add<CanvasGroup>("scrollbar");
		// The scrollbar group is a private field, so it is set by reflection.
		Set(adjust, "autoHideScrollbarCanvasGroup", group);
		adjust.ResetAutoHideTimeLeft();
		// Alpha stays full at 3.5 s, is half at 4.5 s and zero at 5.5 s.
		Host.Run(3.5f);
		Assert.Equal(1, group.alpha);
		Host.Run(1f);
		Assert.Equal(0.5f, group.alpha, 2);
		Host.Run(1f);
		Assert.Equal(0, group.alpha);
		Assert.Empty(Host.exceptions);
	}

	// ---- ScrollbarAdjust ----

	[Fact]
	public void ScrollbarAdjustKeepsItsHandleCentredWhileDragged()
	{
		var bar = Rect("bar", null, 20, 400).gameObject.AddComponent<Scrollbar>();
		bar.direction = Scrollbar.Direction.BottomToTop;
		bar.handleRect = Make.Add<Image>("Handle", Rect("Sliding Area", bar.transform)).rectTransform;
		var adjust = bar.gameObject.AddComponent<ScrollbarAdjust>();
		// Reset builds a clone of the handle; the original image is hidden and the clone becomes
		// the bar's target graphic.
		adjust.Reset();
		Host.Frame();
		Assert.False(bar.handleRect.GetComponent<Image>().enabled);
		Assert.True(adjust.targetCloneHandle.GetComponent<Image>().enabled);
		Assert.Same(adjust.targetCloneHandle.GetComponent<Image>(), bar.targetGraphic);

		bar.value = 1;
		Host.Frame();
		// With the default 0.2 size the handle is 80 high on a 400 bar, leaving 320 of travel;
		// value 1 centres it at 320 × (1 − 0.5) = 160.
		Assert.Equal(new Vector2(0, 160), adjust.targetCloneHandle.anchoredPosition);

		Send(adjust, ExecuteEvents.pointerDownHandler, new Vector2(7, 300));
		Assert.Equal(new Vector2(0, 160), adjust.targetCloneHandle.anchoredPosition);
		// Pressing does not move the clone; dragging to y -80 does, and the value follows: -80 /
		// 320 + 0.5 = 0.25.
		Send(adjust, ExecuteEvents.dragHandler, new Vector2(5, -80));
		Host.Frame();
		Assert.Equal(new Vector2(0, -80), adjust.targetCloneHandle.anchoredPosition);
		Assert.Equal(0.25f, bar.value, 3);
		Send(adjust, ExecuteEvents.pointerUpHandler, new Vector2(5, -80));
		Host.Frame(2);
		// The value and clone position stay put after release.
		Assert.Equal(0.25f, bar.value, 3);
		Assert.Equal(-80, adjust.targetCloneHandle.anchoredPosition.y, 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ScrollbarAdjustMirrorsReversedBarsAndStopsWithoutAHandle()
	{
		var bar = Rect("bar", null, 400, 20).gameObject.AddComponent<Scrollbar>();
		bar.direction = Scrollbar.Direction.RightToLeft;
		bar.size = 0.5f;
		bar.handleRect = Make.Add<Image>("Handle", Rect("Sliding Area", bar.transform)).rectTransform;
		var adjust = bar.gameObject.AddComponent<ScrollbarAdjust>();
		adjust.Reset();
		bar.value = 0;
		Host.Frame();
		// Size 0.5 makes a 200-wide handle with 200 of travel; on a right-to-left bar value 0 lies
		// at the right, x = +100.
		Assert.Equal(new Vector2(100, 0), adjust.targetCloneHandle.anchoredPosition);
		Assert.Equal(new Vector2(200, 20), adjust.targetCloneHandle.sizeDelta);
		// x -50 maps to -50 / 200 + 0.5 = 0.25 on a normal bar; reversed, this gives 1 − 0.25 =
		// 0.75.
		Send(adjust, ExecuteEvents.pointerDownHandler, new Vector2(-50, 0));
		Host.Frame();
		Assert.Equal(0.75f, bar.value, 3);

		var bare = Rect("bare", null, 20, 400).gameObject.AddComponent<ScrollbarAdjust>();
		Host.Frame();
		// Without a Scrollbar, the adjuster disables itself within one frame.
		Assert.False(bare.enabled);
		Assert.Empty(Host.exceptions);
	}

	// ---- ONOFF ----

	[Fact]
	public void OnOffShowsTheToggleState()
	{
		var toggle = Make.Add<Toggle>("sound");
		var onoff = toggle.gameObject.AddComponent<ONOFF>();
		onoff.on = Make.Add<Image>("on", toggle.transform);
		onoff.off = Make.Add<Image>("off", toggle.transform);
		Host.Frame();
		// The test expects the off image at first and the on image after one click.
		Assert.True(onoff.off.enabled && !onoff.on.enabled);
		Make.Click(toggle);
		Host.Frame();
		Assert.True(onoff.on.enabled && !onoff.off.enabled);
		Assert.Empty(Host.exceptions);
	}

	// ---- ThreeStateButton ----

	[Fact]
	public void ThreeStateButtonShowsItsStates()
	{
		var tab = Make.Add<Button>("tab").gameObject.AddComponent<ThreeStateButton>();
		Make.Add<Image>("RedPoint", tab.transform);
		new GameObject("SelectedImage").transform.SetParent(tab.transform);
		// Reset runs with the RedPoint and SelectedImage children already in place; the unselected
		// object is assigned by hand after it.
		tab.Reset();
		tab.unSelectedObj = new GameObject("UnselectedImage");
		tab.unSelectedObj.transform.SetParent(tab.transform);

		// Choosing shows the selected object and hides the red point's image; unchoosing reverses
		// both.
		ThreeStateButton.SetChoosed(true, tab, null);
		Assert.True(tab.choosed && tab.selectedObj.activeSelf && !tab.unSelectedObj.activeSelf && !tab.redPoint.enabled);
		tab.SetChoosed(false);
		Assert.True(!tab.choosed && !tab.selectedObj.activeSelf && tab.unSelectedObj.activeSelf && tab.redPoint.enabled);
		// SetLight and SetResPoint switch the red point's whole GameObject, not just its image.
		ThreeStateButton.SetLight(false, tab);
		Assert.False(tab.redPoint.gameObject.activeSelf);
		tab.SetResPoint(true);
		Assert.True(tab.redPoint.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	// ---- ImageSpriteSizeSetter ----

	[Fact]
	public void ImageSpriteSizeSetterWithoutAnImageDoesNotFail()
	{
		var setter = new GameObject("noImage", typeof(RectTransform)).AddComponent<ImageSpriteSizeSetter>();
		Host.Frame();
		// With no Image present, view stays null and the frame raises no exception.
		Assert.Null(setter.view);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ImageSpriteSizeSetterFitsASpriteInItsSlot()
	{
		var icon = Make.Add<Image>("icon");
		icon.rectTransform.sizeDelta = new Vector2(96, 96);
		var setter = icon.gameObject.AddComponent<ImageSpriteSizeSetter>();
		setter.setNativeSize = false;
		setter.SetSprite(Sprite(200, 100));
		// A 200 × 100 sprite is scaled by 96 / 200 = 0.48 to fit the 96 slot, keeping its aspect:
		// 96 × 48.
		Assert.Equal(new Vector2(96, 48), icon.rectTransform.rect.size);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ImageSpriteSizeSetterRefitsOnASpriteChangeAndNeverEnlarges()
	{
		var icon = Make.Add<Image>("icon");
		icon.rectTransform.sizeDelta = new Vector2(96, 96);
		var setter = icon.gameObject.AddComponent<ImageSpriteSizeSetter>();
		setter.setNativeSize = false;
		icon.sprite = Sprite(50, 40);
		Host.Frame();
		// A 50 × 40 sprite already fits in 96 × 96 and is not enlarged.
		Assert.Equal(new Vector2(50, 40), icon.rectTransform.rect.size);
		icon.rectTransform.sizeDelta = new Vector2(10, 10);
		Host.Frame();
		// Shrinking the rect alone does not trigger a refit; only a sprite change does.
		Assert.Equal(new Vector2(50, 40), icon.rectTransform.rect.size);
		setter.setNativeSize = true;
		setter.SetSprite(Sprite(300, 100));
		// With setNativeSize on, the sprite's own 300 × 100 size is used, even though it is larger
		// than the slot.
		Assert.Equal(new Vector2(300, 100), icon.rectTransform.rect.size);
		setter.enabled = false;
		setter.SetSprite(Sprite(200, 100));
		setter.enabled = true;
		Host.Frame();
		// After SetSprite is called while disabled and the setter is re-enabled, the size is
		// expected to stay 300 × 100.
		Assert.Equal(new Vector2(300, 100), icon.rectTransform.rect.size);
		Assert.Empty(Host.exceptions);
	}
}
