/*
 * Sets up a purchase button from DataController's ownership flags: if the item named by purchase
 * is already owned, the button is disabled and shows a fixed message, otherwise it is enabled and
 * shows standardText.
 */
using UnityEngine.UI;
using UnityEngine;
[System.Serializable]
public class BlockPurchase : MonoBehaviour {
    public DataController dataCtrl;
    public Button button;
    public Text bText;
    public string standardText;
    /// <summary>
    /// Only the exact values "Premium" and "TripleInfluence" are handled; with any other value,
    /// CheckPurchase leaves the button and text untouched.
    /// </summary>
    public string purchase;
    /// <summary>
    /// Finds dataCtrl here so it is set before Start calls CheckPurchase, which reads its flags.
    /// </summary>
    public virtual void Awake() {
        FindDataController();
        button = GetComponent<Button>();
    }
    /// <summary>
    /// Runs only once, so a purchase made later is reflected only if CheckPurchase is called again.
    /// </summary>
    public virtual void Start() {
        CheckPurchase();
    }
    public virtual void CheckPurchase() {
        if (purchase == "Premium") {
            if (dataCtrl.premium) {
                button.interactable = false;
                bText.text = "You are a Premium Player!";
            } else {
                button.interactable = true;
                bText.text = standardText;
            }
        } else {
            if (purchase == "TripleInfluence") {
                if (dataCtrl.tripleInfluence) {
                    button.interactable = false;
                    bText.text = "You gain triple Influence!";
                } else {
                    button.interactable = true;
                    bText.text = standardText;
                }
            }
        }
    }
    public virtual void FindDataController() {
        GameObject controller = GameObject.FindWithTag("Data Controller");
        if (controller != null) {
            dataCtrl = ((DataController)(controller.GetComponent(typeof(DataController))));
        }
        if (dataCtrl == null) {
            Debug.Log("Cannot find \'DataController\' script");
        }
    }
}
