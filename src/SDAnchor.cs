/*
 * Places the object vertically once, at percFromBottom percent of the screen height left between
 * the top and bottom margins. The value is measured from a centred origin, and the component then
 * removes itself. With a height of 1000, 10% margins and percFromBottom 50, the usable height is
 * 800 and y = 400 + 100 - 500 = 0.
 */
using UnityEngine;

public class SDAnchor : MonoBehaviour
{
    [SerializeField] private float percFromBottom;
    [SerializeField] private float percMarginTop;
	[SerializeField] private float percMarginBottom;
	

	private void Start ()
	{
	    float screenHeight = UIRoot.list[0].activeHeight;

        Transform tr = transform;
	    float marginTop = screenHeight * (percMarginTop / 100);
        float marginBottom = screenHeight * (percMarginBottom / 100);
        float activeHeight = screenHeight - marginTop - marginBottom;
        Vector3 localPos = tr.localPosition;
        localPos.y = ((activeHeight * (percFromBottom / 100)) + marginBottom) - (screenHeight * 0.5f);
	    tr.localPosition = localPos;
        
        Destroy(this);
    }
}
