/*
 * One editable row holding a name and three score fields. Its kill button shows only while the
 * manager's danger toggle is on, and destroying the row shrinks the list height.
 */
using UnityEngine;
using TMPro;

public class PeepObj : MonoBehaviour
{
    public TMP_InputField name;

    public TMP_InputField score1;

    public TMP_InputField score2;

    public TMP_InputField score3;

    [Space(5f)]
    public GameObject killButtonObject;

    private void Awake()
    {
        Update_KillButtonStatus();
    }

    public void Kill_Peep()
    {
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        if(PersonsManager.instance)
        {
            // The -1 leaves this departing row out of the height.
            PersonsManager.instance.Resize_List(-1);
        }
    }

    public void Update_KillButtonStatus()
    {
        if(killButtonObject && PersonsManager.instance != null && PersonsManager.instance.dangerToggler != null)
        {
            killButtonObject.SetActive(PersonsManager.instance.dangerToggler.isOn);
        }
    }
}
