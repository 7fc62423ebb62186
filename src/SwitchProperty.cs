/*
 * Animates a switch object with iTween and keeps its 2D collider in step. DoOpenAnimation turns
 * the collider off, rotates the inner image to zero, shrinks the close image and fades the switch
 * to 0.3 alpha. DoCloseAnimation fades back to full alpha, turns the inner image to 180 degrees
 * and regrows the close image. ChangeAlphaMax and ChangeAlphaMin fade the switch to their
 * configured alpha after aniDelayTime. Through iTween's oncomplete message, they then enable or
 * disable the collider once the fade ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SwitchProperty : MonoBehaviour
{
    public string str_SwitchName;
    public float fAlphaMin;
    public float fAlphaMax = 1.0f;
    public float aniDelayTime;
    /// <summary>
    /// Duration in seconds of the close rotation and of both configured alpha fades.
    /// </summary>
    public float showAniTime = 0.2f;
    public Image img_Inner;
    public Image img_Close;

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void DoOpenAnimation()
    {
        // Only the first collider found is disabled, checked in the order box, circle, polygon.
        if  (gameObject.GetComponent<BoxCollider2D>())
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (gameObject.GetComponent<CircleCollider2D>())
        {
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
        }
        else if (gameObject.GetComponent<PolygonCollider2D>())
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        }

        Hashtable argsRotate = new Hashtable();
        argsRotate.Add("time", 0.1f);
        argsRotate.Add("rotation", Vector3.zero);
        argsRotate.Add("islocal", true);
        argsRotate.Add("delay", 0);

        iTween.RotateTo(img_Inner.gameObject, argsRotate);     
        // These start after 0.1 s, as the 0.1 s rotation ends, so the whole open animation lasts
        // 0.2 s.
        iTween.ScaleTo(img_Close.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.1f, "delay", 0.1f));
        iTween.FadeTo(img_Inner.gameObject, iTween.Hash("alpha", 0.3f, "time", 0.1f, "delay", 0.1f));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.3f, "time", 0.1f, "delay", 0.1f));
    }

    public void DoCloseAnimation()
    {
        // The collider is not turned back on here; ChangeAlphaMaxEnd does that after
        // ChangeAlphaMax.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f, "time", 0.1f));
        iTween.FadeTo(img_Inner.gameObject, iTween.Hash("alpha", 1f, "time", 0.1f));


        Hashtable argsRotate = new Hashtable();
        argsRotate.Add("time", showAniTime);
        argsRotate.Add("easeType", iTween.EaseType.easeInQuad);
        argsRotate.Add("rotation", new Vector3(0, 0, 180));
        argsRotate.Add("islocal", true);
        argsRotate.Add("delay", 0);

        iTween.RotateTo(img_Inner.gameObject, argsRotate);        
        iTween.ScaleTo(img_Close.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.1f, "delay", 0.1f));
    }

    private void HideCenterBall()
    {
        img_Close.transform.localScale = Vector3.zero;
    }

    public void ChangeAlphaMax()
    {
        Hashtable argsFade = new Hashtable();
        argsFade.Add("time", showAniTime);
        argsFade.Add("easeType", iTween.EaseType.easeInQuad);
        // iTween sends oncomplete as a message to the tweened object, so this private handler is
        // reached by name.
        argsFade.Add("oncomplete", "ChangeAlphaMaxEnd");
        argsFade.Add("alpha", fAlphaMax);
        argsFade.Add("delay", aniDelayTime);

        iTween.FadeTo(gameObject, argsFade);
    }

    /// <summary>
    /// Turns the switch's collider back on, whether box, circle or polygon.
    /// </summary>
    private void ChangeAlphaMaxEnd()
    {
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    public void ChangeAlphaMin()
    {
        Hashtable argsFade = new Hashtable();
        argsFade.Add("time", showAniTime);
        argsFade.Add("easeType", iTween.EaseType.easeInQuad);
        argsFade.Add("oncomplete", "ChangeAlphaMinEnd");
        argsFade.Add("alpha", fAlphaMin);
        argsFade.Add("delay", aniDelayTime);

        iTween.FadeTo(gameObject, argsFade);
    }

    private void ChangeAlphaMinEnd()
    {
        gameObject.GetComponent<Collider2D>().enabled = false;
    }
}
