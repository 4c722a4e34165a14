/*
 * Floating combat number that, once started, drifts upward and fades out over its duration, then
 * unregisters from CombatTextManager and destroys itself. ShowCombatText must be called first: it
 * records the type and critical flag, picks the two gradient colours, places and labels the text,
 * and only then sets the flag that lets Update animate.
 */
using UnityEngine;

public class CombatText : MonoBehaviour
{
    public tk2dTextMesh text;

    private Vector2 pos = new Vector2(0, 0.3f);

    private Color color1;
    private Color color2;
    private float duration = 0.7f;

    private bool start = false;

    private CombatTextType ctt;

    public int index;

    private float sumTime = 0f;
    private bool isCri;

    private float prevValue = 0f;

    private void Start ()
    {
    }

    /// <summary>
    /// Colour pairs are picked from ctt and isCri, so both must be assigned before this runs; any
    /// type other than Damage or Evade gets the Heal pair.
    /// </summary>
    private void SetColor()
    {
        if (ctt == CombatTextType.Damage)
        {
            if (isCri == true)
            {
                color1 = new Color (1f, 0f, 0f);
                color2 = new Color (1f, 0f, 0f);
            }
            else
            {
                color1 = new Color (0.99607843f, 0f, 0f);
                color2 = new Color (1f, 0.8666667f, 0.8666667f);
            }
        }
        else if (ctt == CombatTextType.Evade)
        {
            color1 = new Color (1f, 1f, 1f);
            color2 = new Color (1f, 1f, 1f);
        }
        else
        {
            color1 = new Color (0f, 0.9764706f, 0.32941177f);
            color2 = new Color (0f, 1f, 0.25490198f);
        }
    }
    private void Update ()
    {
        if (start == false)
            return;

        if (sumTime < duration)
        {
            // The rise offset grows from 0 to 0.7 with the elapsed fraction, while alpha comes
            // from the previous frame's offset, so the first frame is fully opaque; prevValue
            // 0.35, for example, gives alpha 0.5.
            float value = Interpolate.Linear (0f, 0.7f, sumTime / duration);
            float alpha = Interpolate.Linear (1f, 0f, prevValue / 0.7f);

            sumTime = sumTime + GameManager.GetDeltaTime ();

            Vector2 pos = GetCurLocalPos ();
            // Only the change since the last frame is added, so any offset set elsewhere, such as
            // through SetCurPos, is kept.
            pos.y = pos.y + (value - prevValue);
            transform.localPosition = pos;

            prevValue = value;

            color1.a = alpha;
            color2.a = alpha;

            text.color = color1;
            text.color2 = color2;
        }
        else
        {
            CombatTextManager.Instance.RemoveCombatText(this);

            Object.DestroyObject (gameObject);
        }
    }

    public void ShowCombatText(int damage, bool isCritical, CombatTextType ctt)
    {
        this.ctt = ctt;

        isCri = isCritical;

        CombatTextManager.Instance.AddCombatText(this);

        SetColor();

        transform.localPosition = pos;
        gameObject.SetActive(true);

        if (ctt == CombatTextType.Evade)
        {
            text.text = "miss";
        }
        else if (ctt == CombatTextType.Heal)
        {
            text.text = "+" + damage.ToString ();
        }
        else
            text.text = damage.ToString ();

        if (isCri == true)
            text.scale = new Vector3(1.3f, 1.3f);

        start = true;
    }

    public Vector2 GetCurPos()
    {
        return transform.position;
    }

    public Vector2 GetCurLocalPos()
    {
        return transform.localPosition;
    }

    public void SetCurPos(Vector2 pos)
    {
        transform.localPosition = pos;
    }
}
