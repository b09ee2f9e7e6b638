/*
 * A single shared manager that spawns row prefabs under one parent and keeps the resizer rect's
 * height in step with the number of rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonsManager : MonoBehaviour
{
    public static PersonsManager instance;

    public GameObject newPersonPrefab;

    public Transform newPersonParent;

    public RectTransform resizer;

    [Space(5f)]
    public Toggle dangerToggler;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void Add_Person()
    {
        if (newPersonPrefab != null && newPersonParent != null)
        {
            Instantiate(newPersonPrefab, newPersonParent);
        }

        // Instantiate has already parented the new row, so the child count includes it and no
        // modifier is needed.
        Resize_List(0);
    }

    public void Resize_List(int modifier)
    {
        if(resizer != null && newPersonParent != null)
        {
            int rowCount = newPersonParent.childCount + modifier;
            float constantY = 50; //Constant Y
            float spaceBet = 0; //Space Between Divs
            // Example: 4 children with modifier -1 give 3 rows and a height of 150. With zero
            // rows, the gap term clamps to 0 and the height is 0.
            float sizeDeltaY = rowCount * constantY + Mathf.Clamp((rowCount - 1), 0, 99999) * spaceBet; //Whole Height
            resizer.sizeDelta = new Vector2(resizer.sizeDelta.x, sizeDeltaY);
        }
    }

    public static void Quit()
    {
        Application.Quit();
    }
}
