using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture on the featured menu's level image: the spotlight level's, or featured level 1 to 7's,
/// shown on this object's Image.
/// </summary>
public class ChangeFeaturedLevelImage : MonoBehaviour
{
	[SerializeField] private Sprite spotlightImage;
	[Tooltip("Featured levels 1 to 7, in order")]
	[SerializeField] private Sprite[] levelImages;

	public void SpotlightImage()
	{
		GetComponent<Image>().sprite = spotlightImage;
	}

	public void Level1Image()
	{
		GetComponent<Image>().sprite = levelImages[0];
	}

	public void Level2Image()
	{
		GetComponent<Image>().sprite = levelImages[1];
	}

	public void Level3Image()
	{
		GetComponent<Image>().sprite = levelImages[2];
	}

	public void Level4Image()
	{
		GetComponent<Image>().sprite = levelImages[3];
	}

	public void Level5Image()
	{
		GetComponent<Image>().sprite = levelImages[4];
	}

	public void Level6Image()
	{
		GetComponent<Image>().sprite = levelImages[5];
	}

	public void Level7Image()
	{
		GetComponent<Image>().sprite = levelImages[6];
	}
}
