/*
 * Bursts a set of sprites outward. Awake hides them and sets their depth. Play sends each sprite
 * in a random direction while shrinking it to nothing over 0.3 s. Stop kills the tweens and hides
 * the sprites.
 */
using UnityEngine;
using Holoville.HOTween;

public class UsedUpEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] private UISprite[] _sprites;
    [SerializeField] private int _depth;

    public override void Awake()
    {
        base.Awake();

        foreach (var item in _sprites)
        {
            item.gameObject.SetActive(false);
            item.depth = _depth;
        }
    }

    public void Play()
    {
        foreach (var item in _sprites)
        {
            // Killing the previous tween first lets Play restart mid-burst without two tweens
            // driving the same transform.
            HOTween.Kill(item.transform);
            item.gameObject.SetActive(true);

            //ランダムな方向を計算
            float randum = Random.Range(0f, 360f) * Mathf.PI / 180;

            //飛んでいく距離
            float distance = Random.Range(100, 150);

            float scale = Random.Range(1f, 2f);

            // Sin for x and Cos for y measure the angle from straight up. For example, 90 degrees
            // at distance 120 gives (120, 0), and each sprite starts at 20 percent of that offset.
            float x = Mathf.Sin(randum) * distance;
            float y = Mathf.Cos(randum) * distance;

            Vector3 p = new Vector3(x, y, 0);
            Vector3 s = new Vector3(scale, scale, 0);
            item.transform.localScale = s;
            item.transform.localPosition = p * 0.2f;

            HOTween.To(item.transform, 0.3f, new TweenParms()
                .Prop("localPosition", p)
                .Prop("localScale", Vector3.zero)
            );
        }
    }

    public void Stop()
    {
        foreach (var item in _sprites)
        {
            HOTween.Kill(item.transform);
            item.gameObject.SetActive(false);
        }
    }
}
