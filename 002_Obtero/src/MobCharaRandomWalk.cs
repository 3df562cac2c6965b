/*
 * Activates each assigned mover in turn and plays its default Animation clip, with the same random
 * pause between one start and the next.
 */
using UnityEngine;
using System.Collections;

public class MobCharaRandomWalk : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _avatarMovers;

    public void Play()
    {
        StartCoroutine(coAnimation());
    }

    public IEnumerator coAnimation()
    {
        yield return null;

        // Drawn once per run, so every gap has the same length, from 2 to 10 seconds.
        float randomNum = Random.Range(2.0f, 10.0f);

        for (int i = 0; i < _avatarMovers.Length; i++)
        {
            // Empty slots are skipped without adding a wait.
            if (_avatarMovers[i] == null)
                continue;

            _avatarMovers[i].SetActive(true);
            _avatarMovers[i].GetComponent<Animation>().Play();

            yield return new WaitForSeconds(randomNum);
        }
    }
}
