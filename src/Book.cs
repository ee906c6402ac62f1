/*
 * Shows and hides the book window, its dossier page and the new-info mark. It fills the dossier
 * text from Dossier for a chosen NPC.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book : BehaviourSingleton<Book>
{
    public GameObject m_Book;
    public GameObject m_DossierPage;
    public Text m_DossierText;
    public GameObject m_NewInfoMark;

    public void Show(bool show)
    {
        m_Book.SetActive(show);
    }

    public void OpenDossierPage(bool open)
    {
        m_DossierPage.SetActive(open);
    }

    public void OnClickApartmentIndex(Npc npc)
    {
        // The text is the NPC's object name followed by that NPC's dossier items, joined with
        // commas.
        m_DossierText.text = npc.name + ": " + string.Join(", ", BehaviourSingleton<Dossier>.instance.GetDossier(npc).items);
    }

    public void OnAddDossierInfo(bool show)
    {
        m_NewInfoMark.SetActive(show);
    }
}
