/*
 * Turns the hero actor shown by the detail camera into a frozen gray backdrop. The coroutine waits
 * until the controller has finished pushing a character, then takes the actor on top of its stack.
 * It swaps the actor's materials, except those on objects named "Shadow", to the Unlit/Color
 * shader tinted dark gray. It then switches the actor to the stand state and, one frame later,
 * pauses all of its animation.
 */
using UnityEngine;
using System.Collections;

public class HeroActorBackgroundImage
{
    /// <summary>
    /// Dividing the Color by 255 scales all four channels, giving about 0.118 for each RGB channel
    /// and 1 for alpha.
    /// </summary>
    private static Color GrayColor = new Color(30, 30, 30, 255) / 255;

    public IEnumerator SetHeroActorAsBackgroundImgage(MainHeroDetailCameraController detailCameraController)
    {
        while (detailCameraController.IsPushingCharacter())
        {
            yield return null;
        }

        var actor = detailCameraController.GetActorOfTopActorStack();
        if (actor != null)
        {
            ChangeShaderToUnlitColor(actor);

            actor.ChangeState(HeroActorStateType.Stand);
            // Waits one frame between the state change and the pause.
            yield return null;

            actor.actionControl.PauseAllAnimation();
        }
    }

    private void ChangeShaderToUnlitColor(HeroActor actor)
    {
        var renderers = actor.transform.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i].sharedMaterials == null) continue;

            for (int j = 0; j < renderers[i].sharedMaterials.Length; ++j)
            {
                // Renderer.materials hands back this renderer's own material instances, so the
                // shader swap below leaves the shared material assets untouched.
                if (renderers[i].materials[j] == null) continue;

                // Shadow renderers keep their original shader and color.
                if (renderers[i].gameObject.name == "Shadow")
                {
                    continue;
                }

                renderers[i].materials[j].shader = Shader.Find("Unlit/Color");
                if (renderers[i].materials[j].HasProperty("_Color"))
                {
                    renderers[i].materials[j].SetColor("_Color", GrayColor);
                }
            }
        }
    }
}
