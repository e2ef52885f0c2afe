/*
 * Shows a quest dialog: Show loads the "GTADialogWindow" prefab from Resources, instantiates it,
 * brings its canvas to the front through UIManager, fills in the texts and wires the buttons to
 * the given callbacks. Pressing a button runs its callback and then Close, which unregisters the
 * canvas and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Canvas))]
public class GTADialogWindow : MonoBehaviour
{
    public delegate void AcceptHadler();
    public delegate void DiscardHandler();

    public Button       acceptButton;
    public Button       discardButton;

    public Text         expText;
    public Text         goldText;

    public Text         titleText;
    public Text         descrText;

    /// <summary>
    /// A button is shown only when its callback is non-null, so passing neither callback shows no
    /// buttons at all.
    /// </summary>
    public static GTADialogWindow Show(string title, string descr, int  goldAward, int xpAward, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        GTADialogWindow asset = Resources.Load<GTADialogWindow>("GTADialogWindow");
        GTADialogWindow dialog = GameObject.Instantiate(asset);

        // Close removes this same canvas from UIManager, so the two calls stay paired.
        UIManager.SetToFront(dialog.GetComponent<Canvas>());

        dialog.transform.localScale = Vector3.one;
        dialog.transform.SetAsLastSibling();

        dialog.discardButton.gameObject.SetActive(OnDiscard != null);
        dialog.acceptButton.gameObject.SetActive(OnAccept != null);

        // The callback runs before Close, while the dialog still exists.
        dialog.acceptButton.onClick.AddListener(() => { if (OnAccept != null) OnAccept(); dialog.Close();});
        dialog.discardButton.onClick.AddListener(() => { if (OnDiscard != null) OnDiscard(); dialog.Close();});

        dialog.descrText.text = descr;
        dialog.titleText.text = title;

        // Awards are shown as plain integers, e.g. 250 becomes "250".
        dialog.goldText.text = goldAward.ToString();
        dialog.expText.text = xpAward.ToString();

        return dialog;
    }

    void Close()
    {
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
