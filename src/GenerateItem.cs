/*
 * Spawns m_number copies of m_item under m_parent, scattered randomly within m_radius of
 * m_transform's anchored position, through a coroutine that Generate starts.
 */
using UnityEngine;
using System.Collections;

public class GenerateItem : MonoBehaviour {
    public GameObject m_item;
    public Transform m_parent;
    public RectTransform m_transform;

    public float m_radius;
    public int m_number;

    public void Generate(){
        StartCoroutine(CoroutineGeneration());
    }
    public IEnumerator CoroutineGeneration(){
        for (int i = 0; i < m_number; i++){
            // Waits 0.1 s before every tenth item, the first included, so 25 items arrive in three
            // batches over about 0.3 s.
            if (i % 10 == 0)
            {
                yield return new WaitForSeconds(0.1f);
            }
            GameObject item = Instantiate(m_item, m_parent);
            item.GetComponent<RectTransform>().anchoredPosition = m_transform.anchoredPosition + Random.insideUnitCircle * m_radius; 
        }
    }
}
