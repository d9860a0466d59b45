// Stand-in for the game's EffectList: the spawn hands back the effects themselves.
using UnityEngine;

public class EffectList
{
    public GameObject[] m_effectPrefabs;

    public GameObject[] Create(Transform baseParent = null)
    {
        GameObject[] created = (GameObject[])m_effectPrefabs.Clone();
        foreach (GameObject effect in created)
        {
            if (effect != null && baseParent != null)
            {
                effect.transform.parent = baseParent;
            }
        }

        return created;
    }
}
