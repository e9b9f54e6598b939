/*
 * Turns a horizontal strip of panels into a snapping carousel. Start instantiates each panel
 * prefab under this content and records, for each panel, the content x that snaps to it.
 * FixedUpdate picks the panel nearest the content position and scales each panel by its distance.
 * Unless Scrolling(true) has been called, it also eases the content toward the chosen panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class SnapScrolling : MonoBehaviour
{
    [Range(0f, 500)]
    public float panOffset;
    [Range(0f, 5f)]
    public float scaleOffset;
    [Range(0f, 500)]
    public float snapSpeed;
    [Header("Other Objects")]
    public GameObject[] panPrefabs;
    private GameObject[] insPans;

    private Vector2[] pansPos;
    private Vector2[] pansScale;

    private RectTransform contentRect;
    public int selectPanID;
    public int IDPan;
    private bool isScrolling;
    private Vector2 contentVector;

    private HorizontalLayoutGroup horizontalLayoutGroup;

    void Start()
    {
        insPans = new GameObject[panPrefabs.Length];
        pansPos = new Vector2[panPrefabs.Length];
        pansScale = new Vector2[panPrefabs.Length];

        contentRect = GetComponent<RectTransform>();
        horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();

        // The inspector value is replaced by the layout group's spacing.
        panOffset = horizontalLayoutGroup.spacing;

        int i = -1;
        foreach (GameObject currentPanPrefab in panPrefabs)
        {
            i += 1;
            insPans[i] = Instantiate(currentPanPrefab, transform, false);
            if (i == 0)
            {
                continue;
            }
            // Each panel sits past the previous one by the current prefab's width plus spacing,
            // and its snap target is the negated position. Width 200 and spacing 50 put panel 1 at
            // x 250 with target -250. Panel 0 keeps target 0.
            insPans[i].transform.localPosition = new Vector2(insPans[i - 1].transform.localPosition.x + currentPanPrefab.GetComponent<RectTransform>().sizeDelta.x + panOffset, insPans[i].transform.localPosition.y);
            pansPos[i] = -insPans[i].transform.localPosition;
        }
    }

    void FixedUpdate()
    {
        float nearestPos = float.MaxValue;

        for (int i = 0; i < panPrefabs.Length; i++)
        {
            float distance = Mathf.Abs(contentRect.anchoredPosition.x - pansPos[i].x);
            if (distance < nearestPos)
            {
                nearestPos = distance;
                selectPanID = i;
            }
            // Scale is panOffset * scaleOffset / distance, clamped to 0.5..1. With panOffset 50,
            // scaleOffset 1 and distance 100 it gives 0.5, and distance 0 gives 1, also with no
            // spacing.
            float scale = distance == 0 ? 1f : Mathf.Clamp(1 / (distance / panOffset) * scaleOffset, 0.5f, 1f);
            pansScale[i].x = Mathf.SmoothStep(insPans[i].transform.localScale.x, scale, 10f * Time.deltaTime);
            pansScale[i].y = Mathf.SmoothStep(insPans[i].transform.localScale.y, scale, 10f * Time.deltaTime);
            insPans[i].transform.localScale = pansScale[i];
        }

        if (isScrolling) return;

        // The eased fraction is t = snapSpeed * deltaTime, clamped to 0..1. With snapSpeed 10 and
        // a 0.02 s step, t is 0.2 and the content moves about 10% of the gap. Only x is set, so
        // the content's anchored y is written as 0.
        contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, pansPos[selectPanID].x, snapSpeed * Time.deltaTime);
        contentRect.anchoredPosition = contentVector;
    }

    public void Scrolling(bool scroll)
    {
        isScrolling = scroll;
    }
    public void SelecPan(int index)
    {
        // Takes a single easing step, and afterwards FixedUpdate snaps toward the nearest panel.
        contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, pansPos[index].x, snapSpeed * Time.deltaTime);
        contentRect.anchoredPosition = contentVector;
    }
}
