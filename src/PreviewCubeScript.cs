/*
 * On each enable, loads the saved cube skin prefab (default Skin_1) and swaps it in as a child,
 * keeping the old skin if the load fails.
 */
using UnityEngine;

public class PreviewCubeScript : MonoBehaviour
{
    [SerializeField] private GameObject m_CubeSkin;

    private void OnEnable()
    {
        GameObject go = Resources.Load<GameObject>(Constants.Resourses_CubeSkinsPath + PlayerPrefs.GetString(Constants.Skin_SelectedCubeSkin, "Skin_1"));
        if (go != null)
        {
            if (m_CubeSkin != null)
            {
                Destroy(m_CubeSkin);
            }

            m_CubeSkin = Instantiate(go, transform);
        }
    }
}
