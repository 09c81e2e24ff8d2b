/*
 * Keeps a fixed set of background panels stacked vertically and, each frame, moves a panel that
 * has fallen too far above the character to the bottom of the stack, restarting its rocks.
 */
using UnityEngine;

public class BackgroundController : Singleton<BackgroundController>
{
    public Background[] Backgrounds;
    public float Height = 1152;
    public float Distance = 600;

    public void GameStart()
    {
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            // Panel i starts at Height*(1-i): with Height 1152, panel 0 sits at 1152, panel 1 at 0
            // and panel 2 at -1152.
            Backgrounds[i].transform.localPosition = new Vector3(0, i * -Height + Height, 0);
        }
    }

	void LateUpdate ()
    {
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            if (Character.Instance.transform.position.y < Backgrounds[i].transform.position.y - Distance)
            {
                Vector3 v = Backgrounds[i].transform.position;
                // Shifting by the whole stack height lands the panel just below the lowest one,
                // and the break limits this to one panel per frame.
                v.y += Backgrounds.Length * -Height;
                Backgrounds[i].transform.position = v;
                Backgrounds[i].Rocks1.Start();
                Backgrounds[i].Rocks2.Start();
                break;
            }
        }
	}
}
