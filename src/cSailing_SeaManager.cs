/*
 * Builds the sea as a chain of pooled chunks along z. SetUpSea resets the pool and lays a start
 * chunk followed by up to two repeatables. Every Update then retires chunks far behind the camera
 * and appends at most one chunk when the chain's far end comes within view range. Chunks are
 * reused, not created, so a repeatable is added only if one is currently inactive. PlaceEnd makes
 * the end chunk the next one; once it is laid, the chain stops growing and HasPlacedEndChunk
 * reports true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ElneRex;

public class cSailing_SeaManager : MonoBehaviour
{
    public enum eChunkType
    {
        CHUNK_START = 0,
        CHUNK_REPEATABLE,
        CHUNK_END
    };

    public enum eLane
    {
        LEFT_EDGE = 0,
        LEFT,
        MIDDLE,
        RIGHT,
        RIGHT_EDGE,

        COUNT
    };

    private static cSailing_SeaManager m_Instance;

    void Awake()
    {
        // A second instance destroys its own GameObject without logging.
        if (m_Instance)
        {

            DestroyImmediate(this.gameObject);
            return;
        }
        m_Instance = this;
    }

    public cSailing_SeaChunk m_StartChunk;

    public cSailing_SeaChunk m_EndChunk;

    public cSailing_SeaChunk[] m_RepeatableChunks;

    private cSailing_SeaChunk m_LastChunk;

    /// <summary>
    /// Stays REPEATABLE except while SetUpSea lays the start chunk and after PlaceEnd.
    /// </summary>
    private eChunkType m_NextChunkType = eChunkType.CHUNK_REPEATABLE;

    private List<cSailing_SeaChunk> m_ActiveChunks = new List<cSailing_SeaChunk>();

    /// <summary>
    /// The end chunk's local position minus half its size, set when the end chunk is added after
    /// another chunk.
    /// </summary>
    public Vector3 m_EndChunkPos;

    private bool m_EndChunkPlaced;

    // This is used for working out when to stop spawning chunks
    public float m_ScreenMaxSize = 28;
    public float m_SpawnThingsZPos = 30;

    void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public static cSailing_SeaManager GetInstance()
    {
        return m_Instance;
    }

    void Update()
    {
        UpdateActiveChunks();
    }

    private void AddActiveChunk()
    {
        cSailing_SeaChunk newChunk = null;

        switch (m_NextChunkType)
        {
            case eChunkType.CHUNK_START:
            {
                newChunk = m_StartChunk;
            }
            break;
            case eChunkType.CHUNK_END:
            {
                newChunk = m_EndChunk;
            }
            break;
            case eChunkType.CHUNK_REPEATABLE:
            {
                // The first inactive repeatable is taken; if all of them are active, this call
                // adds nothing.
                for (int i = 0; i < m_RepeatableChunks.Length; i++)
                {
                    if (!m_RepeatableChunks[i].IsChunkActive())
                    {
                        newChunk = m_RepeatableChunks[i];
                        break;
                    }
                }
            }
            break;
        }

        if (newChunk)
        {
            m_ActiveChunks.Add(newChunk);
            newChunk.SetChunkActive(true);

            // A sea's first chunk sits at z 3.5. Each later one starts at the previous chunk's z
            // plus that chunk's size: previous at 40 with size 20 gives 60.
            if (m_LastChunk == null)
            {
                newChunk.transform.localPosition = new Vector3(0, 0, 0 + 3.5f);
            }
            else
            {
                newChunk.transform.localPosition =
                    m_LastChunk.transform.localPosition + new Vector3(0, 0, m_LastChunk.GetChunkSize());

                if (newChunk.m_Type == eChunkType.CHUNK_END)
                {
                    // Example: end chunk at 60 with size 30 gives m_EndChunkPos.z of 45.
                    m_EndChunkPos = newChunk.transform.localPosition - new Vector3(0, 0, newChunk.GetChunkSize() / 2);
                }
            }

            m_LastChunk = newChunk;
        }
    }

    private void UpdateActiveChunks()
    {
        float cameraZ = cSailing_PlayerManager.GetInstance().GetCameraZPos();

        // Iterates backwards so RemoveAt does not skip elements; a chunk is retired once its far
        // end is more than 5 units behind the camera.
        for (int i = m_ActiveChunks.Count - 1; i >= 0; i--)
        {
            Vector3 pos = m_ActiveChunks[i].transform.position;
            if (pos.z + m_ActiveChunks[i].GetChunkSize() < cameraZ - 5.0f)
            {
                m_ActiveChunks[i].SetChunkActive(false);
                m_ActiveChunks.RemoveAt(i);
            }
        }

        if (m_LastChunk != null)
        {
            // A chunk is appended when the last chunk's far end is less than m_ScreenMaxSize plus
            // 3 ahead of the camera. The flag is set just before the end chunk is added, so no
            // chunk follows it.
            if (m_LastChunk.transform.position.z + m_LastChunk.GetChunkSize() < cameraZ + m_ScreenMaxSize + 3.0f)
            {
                if (!m_EndChunkPlaced)
                {
                    if (m_NextChunkType == eChunkType.CHUNK_END)
                    {
                        m_EndChunkPlaced = true;
                    }

                    AddActiveChunk();
                }
            }
        }
    }

    public void PlaceEnd()
    {
        SetNextChunkType(eChunkType.CHUNK_END);
    }

    public void SetUpSea()
    {
        // Clearing m_LastChunk makes the next chunk start at the fixed z of 3.5.
        m_LastChunk = null;
        m_ActiveChunks.Clear();
        m_EndChunkPlaced = false;

        for (int i = 0; i < m_RepeatableChunks.Length; i++)
        {
            m_RepeatableChunks[i].SetChunkActive(false);
        }

        if (m_StartChunk != null)
        {
            m_StartChunk.SetChunkActive(false);
        }

        if (m_EndChunk != null)
        {
            m_EndChunk.SetChunkActive(false);
        }

        SetNextChunkType(eChunkType.CHUNK_START);
        AddActiveChunk();
        SetNextChunkType(eChunkType.CHUNK_REPEATABLE);
        AddActiveChunk();
        AddActiveChunk();
    }

    private void SetNextChunkType(eChunkType type)
    {
        m_NextChunkType = type;
    }

    public bool HasPlacedEndChunk()
    {
        return m_EndChunkPlaced;
    }
}
