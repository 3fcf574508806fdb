/*
 * Widget subclass whose own Awake and Start do nothing; OnDestroy passes teardown to
 * DestroyWidget.
 */
using milaTor.Widget;
public class DailyPanelW : Widget
{
    protected override void Awake()
    {
    }

    // Use this for initialization
    void Start ()
    {
	
	}

    void OnDestroy()
    {
        DestroyWidget();
    }
}
