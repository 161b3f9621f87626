/*
 * Fills this object's Text from the outputString format, using a random entry from each word list.
 * The number of arguments depends on which lists have entries. List 0 is always used, lists 1 and
 * 2 are added together, and list 1 is added alone. With lists 1 and 2 both filled and "{0} of {1}
 * {2}", all three slots are filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomTextAssign : MonoBehaviour
{
    [SerializeField]
    private string outputString = "{0}";

    [SerializeField]
    private string[] possibleStrings0;
    [SerializeField]
    private string[] possibleStrings1;
    [SerializeField]
    private string[] possibleStrings2;

    private void Awake()
    {
        // If list 2 has entries but list 1 is empty, only the list 0 argument is passed.
        if (possibleStrings1.Length != 0 && possibleStrings2.Length != 0)
        {
            GetComponent<Text>().text = string.Format(outputString, possibleStrings0[Random.Range(0, possibleStrings0.Length)],
              possibleStrings1[Random.Range(0, possibleStrings1.Length)],
              possibleStrings2[Random.Range(0, possibleStrings2.Length)]);
        }
        else if (possibleStrings1.Length != 0)
        {
            GetComponent<Text>().text = string.Format(outputString, possibleStrings0[Random.Range(0, possibleStrings0.Length)],
              possibleStrings1[Random.Range(0, possibleStrings1.Length)]);
        }
        else
        {
            GetComponent<Text>().text = string.Format(outputString, possibleStrings0[Random.Range(0, possibleStrings0.Length)]);
        }
    }
}
