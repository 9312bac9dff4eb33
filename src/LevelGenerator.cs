/*
 * Streams level pieces along x in 20-unit slots. Each time the player passes nextPlayerGate, the
 * gate advances 20 and a random piece from the active pool spawns one slot beyond it. Once more
 * than bufferCounter pieces are alive, the oldest is destroyed. The pool grows with gate position:
 * easy pieces, then easy plus medium past 200, medium only past 400, and medium plus hard past
 * 800. Reset restarts from one piece at x 20; ResumeGame swaps the live pieces for two easy ones
 * at the gate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Pieces in spawn order; the front is the oldest and is removed first.
    /// </summary>
    public Queue<GameObject> currentLevelPieces = new Queue<GameObject>();
    public List<GameObject> easyLevelPieces;
    public List<GameObject> mediumLevelPieces;
    public List<GameObject> hardLevelPieces;
    List<GameObject> levelpieces;
    float nextPlayerGate;
    int bufferCounter = 5;
    int hardnessStage = 0;
    // Start is called before the first frame update
    void Start()
    {
        levelpieces = easyLevelPieces;
        // The first piece sits at x 20 while the gate is 0, so the first crossing moves the gate
        // to 20 and spawns the next piece at 40.
        currentLevelPieces.Enqueue(Instantiate(levelpieces[Random.Range(0, levelpieces.Count)], new Vector3(20, 0, 0), Quaternion.identity));
    }

    public void Reset()
    {
        foreach(GameObject go in currentLevelPieces)
        {
            Destroy(go);
        }
        
        levelpieces = easyLevelPieces;
        // The queue is replaced after its pieces are destroyed, and the gate and hardnessStage
        // return to 0 so difficulty restarts.
        currentLevelPieces = new Queue<GameObject>();
        nextPlayerGate = 0;
        currentLevelPieces.Enqueue(Instantiate(levelpieces[Random.Range(0, levelpieces.Count)], new Vector3(20, 0, 0), Quaternion.identity));
        hardnessStage = 0;

    }

    public void ResumeGame()
    {
        foreach (GameObject go in currentLevelPieces)
        {
            Destroy(go);
        }
        currentLevelPieces.Clear();

        // Pieces go at the gate and 20 behind it, and the pool and stage are kept. For example,
        // with the gate at 300, pieces spawn at 300 and 280 and the gate becomes 280, so the next
        // crossing spawns at 320.
        currentLevelPieces.Enqueue(Instantiate(easyLevelPieces[Random.Range(0, easyLevelPieces.Count)], new Vector3(nextPlayerGate, 0, 0), Quaternion.identity));
        currentLevelPieces.Enqueue(Instantiate(easyLevelPieces[Random.Range(0, easyLevelPieces.Count)], new Vector3(nextPlayerGate - 20, 0, 0), Quaternion.identity));

        nextPlayerGate -= 20;
    }

    // Update is called once per frame
    void Update()
    {
        // At most one gate is passed per frame.
        if(GameManager.Instance.player.transform.position.x > nextPlayerGate)
        {
            nextPlayerGate += 20;
            currentLevelPieces.Enqueue(Instantiate(levelpieces[Random.Range(0, levelpieces.Count)], new Vector3(nextPlayerGate + 20,0,0), Quaternion.identity));

            // With bufferCounter at 5, at most five pieces stay alive; the sixth enqueue destroys
            // the oldest.
            if (currentLevelPieces.Count > bufferCounter)
            {
                Destroy(currentLevelPieces.Dequeue());
                
            }
        }

        if(hardnessStage == 0 && nextPlayerGate > 200)
        {
            // Concat builds a new list, so the inspector's easy list is left unchanged.
            levelpieces = levelpieces.Concat(mediumLevelPieces).ToList();
             
            hardnessStage++;
        }

        if (hardnessStage == 1 && nextPlayerGate > 400)
        {
            // Replaces the pool outright, dropping the easy pieces.
            levelpieces = mediumLevelPieces;
            hardnessStage++;
        }

        if (hardnessStage == 2 && nextPlayerGate > 800)
        {
            // Adds hard pieces to the medium-only pool from stage 1.
            levelpieces = levelpieces.Concat(hardLevelPieces).ToList();
            hardnessStage++;
        }
    }
}
