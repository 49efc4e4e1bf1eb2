/*
 * Shows one player as a row in the user search results. Awake caches the outline components that
 * SetResultData needs to turn the account's stored customization choices into outline sprites and
 * one shared outline color, and the stat texts are read from named account fields. OpenMiniProfile
 * fills the mini profile object passed to SetResultData with the same account and activates it, so
 * SetResultData must run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchResultUser : MonoBehaviour
{
    AS_AccountInfo accountInfo;

    [SerializeField]
    Text usernameText;
    [SerializeField]
    Text expText;
    [SerializeField]
    Text secretKeyText;
    [SerializeField]
    Text demonKeyText;
    [SerializeField]
    Text trophiesText;
    [SerializeField]
    Text featuresText;
    [SerializeField]
    Image characterIcon;
    [SerializeField]
    Image boardIcon;
    [SerializeField]
    Image jetpackIcon;
    [SerializeField]
    Image characterOutline;
    [SerializeField]
    Image jetpackOutline;
    [SerializeField]
    Image boardOutline;

    GameObject miniProfile;

    CustomizeCharacterPref characterOutlinePref;
    CustomizeCharacterBoardPref boardOutlinePref;
    CustomizeCharacterJetpackPref jetpackOutlinePref;
    OutlineColorImageNumber outlineColorPref;

    void Awake()
    {
        // Looked up once here and used by every SetResultData call, so these components must be
        // present on this object and on the three outline images.
        outlineColorPref = GetComponent<OutlineColorImageNumber>();
        characterOutlinePref = characterOutline.GetComponent<CustomizeCharacterPref>();
        boardOutlinePref = boardOutline.GetComponent<CustomizeCharacterBoardPref>();
        jetpackOutlinePref = jetpackOutline.GetComponent<CustomizeCharacterJetpackPref>();
    }

    public void SetResultData(AS_AccountInfo account, Sprite character, Sprite board, Sprite jetpack, GameObject miniProfile)
    {
        accountInfo = account;

        // Each stat text is read by field name from the account, so the names must match its
        // fields exactly.
        usernameText.text = AS_MySQLFieldMethods.GetFieldValue(account, "Username");
        expText.text = AS_MySQLFieldMethods.GetFieldValue(account, "EXP");
        secretKeyText.text = AS_MySQLFieldMethods.GetFieldValue(account, "SecretKeys");
        demonKeyText.text = AS_MySQLFieldMethods.GetFieldValue(account, "DemonKeys");
        trophiesText.text = AS_MySQLFieldMethods.GetFieldValue(account, "TrophiesObtained");
        featuresText.text = AS_MySQLFieldMethods.GetFieldValue(account, "LevelsFeatured");
        this.miniProfile = miniProfile;

        characterIcon.overrideSprite = character;
        boardIcon.overrideSprite = board;
        jetpackIcon.overrideSprite = jetpack;

        characterOutline.overrideSprite = characterOutlinePref.GetCharacter(accountInfo.customInfo.characterChoice);
        boardOutline.overrideSprite = boardOutlinePref.GetBoard(accountInfo.customInfo.boardChoice);
        jetpackOutline.overrideSprite = jetpackOutlinePref.GetJetpack(accountInfo.customInfo.jetpackChoice);
        // One chained assignment gives all three outlines the single color of the account's
        // outline choice.
        characterOutline.color = boardOutline.color = jetpackOutline.color = outlineColorPref.GetColor(accountInfo.customInfo.outlineColorChoice);
    }

    public void OpenMiniProfile()
    {
        // Filling the fields before activating it means the profile shows this row's account as
        // soon as it becomes active.
        miniProfile.GetComponent<MiniProfile>().FillInProfileFields(accountInfo);
        miniProfile.SetActive(true);
    }

}
