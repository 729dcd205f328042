/*
 * Lays out the brick grid for the current level from BrickConfig entries and moves on when no
 * Brick-tagged objects remain. lvlNumber counts down from 3: level 3 uses BrickTypeForRowLvl1,
 * level 2 uses BrickTypeForRowLvl2, and level 1 uses a shaped layout chosen by BrickTypeForCol.
 * FixedUpdate recounts bricks. A self-restarting coroutine polls every 0.1 s; when the count is
 * zero it lowers lvlNumber and then either respawns after 1.5 s, granting a life up to 3, or calls
 * GameWin at 0. BallScript reads lvlNumber to tell a cleared level from the final win.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BrickManager : MonoBehaviour
{
    /// <summary>
    /// Grid point of the first brick; columns step right by spacing and rows step down by 0.65
    /// (0.55 on level 1).
    /// </summary>
    public float startPositionX = -6.5f;
    public float startPositionY = 4.5f;
    public BrickConfig brickConfig;
    public float spacing = 1.5f;
    /// <summary>
    /// The values 3, 2 and 1 select layouts in SpawnBrick; 0 means every level is cleared.
    /// </summary>
    public int lvlNumber = 3;
    GameObject nouvelleBrique;
    public int lignes;
    public int colonnes;
    Vector2 startPosition;
    public int totalBrick;
    public void SpawnBrick(Vector2 startPosition)
    {
        // GameManager is told the level number before any brick is placed.
        GameManager.Instance.ChangementNiveau(lvlNumber);
        float x = startPosition.x;
        float y = startPosition.y;

        if (lvlNumber == 3)
        {
            for (int row = 0; row < lignes; row++)
            {
                for (int col = 0; col < colonnes; col++)
                {
                    // An empty list returns on the first cell, before anything is instantiated.
                    if (brickConfig.brickTypes.Count == 0)
                    {
                        Debug.LogWarning("No brick types available in BrickConfig");
                        return;
                    }
                    // Récupérer une variable contenant le type de brique à placer | Ici définit en fonction du niveau
                    BrickConfig.BrickType selectedBrick = BrickTypeForRowLvl1(row, brickConfig.brickTypes);

                    nouvelleBrique = Instantiate(selectedBrick.prefab);
                    nouvelleBrique.GetComponentInChildren<SpriteRenderer>().color = selectedBrick.color;
                    nouvelleBrique.name = selectedBrick.name;



                    // The config entry's name is tested; a brick named "Invincible" loses its
                    // BrickVie, so no life count or score is attached to it.
                    if (nouvelleBrique.name != "Invincible")
                    {
                        nouvelleBrique.GetComponentInChildren<BrickVie>().nVie = selectedBrick.vie;
                        nouvelleBrique.GetComponentInChildren<BrickVie>().score = selectedBrick.points;
                    }
                    else
                    {
                        Destroy(nouvelleBrique.GetComponentInChildren<BrickVie>());
                    }
                    // With the defaults of -6.5, 4.5 and spacing 1.5, the third column of the
                    // first row sits at (-3.5, 4.5).
                    nouvelleBrique.transform.position = new Vector3(x, y, 0);
                    x += spacing;
                }
                y -= 0.65f;
                x = startPosition.x;

            }
        }
        else if (lvlNumber == 2)
        {
            for (int row = 0; row < lignes; row++)
            {
                for (int col = 0; col < colonnes; col++)
                {
                    if (brickConfig.brickTypes.Count == 0)
                    {
                        Debug.LogWarning("No brick types available in BrickConfig");
                        return;
                    }
                    // Récupérer une variable contenant le type de brique à placer | Ici définit en fonction du niveau
                    BrickConfig.BrickType selectedBrick = BrickTypeForRowLvl2(row, brickConfig.brickTypes);

                    nouvelleBrique = Instantiate(selectedBrick.prefab);
                    nouvelleBrique.GetComponentInChildren<SpriteRenderer>().color = selectedBrick.color;
                    nouvelleBrique.name = selectedBrick.name;



                    if (nouvelleBrique.name != "Invincible")
                    {
                        nouvelleBrique.GetComponentInChildren<BrickVie>().nVie = selectedBrick.vie;
                        nouvelleBrique.GetComponentInChildren<BrickVie>().score = selectedBrick.points;
                    }
                    else
                    {
                        Destroy(nouvelleBrique.GetComponentInChildren<BrickVie>());
                    }
                    nouvelleBrique.transform.position = new Vector3(x, y, 0);
                    x += spacing;
                }
                y -= 0.65f;
                x = startPosition.x;

            }
        }
        else if (lvlNumber == 1)
        {
            // Both loops here use <=, so level 1 has lignes + 1 rows and colonnes + 1 columns.
            for (int row = 0; row <= lignes; row++)
            {
                for (int col = 0; col <= colonnes; col++)
                {
                    if (brickConfig.brickTypes.Count == 0)
                    {
                        Debug.LogWarning("No brick types available in BrickConfig");
                        return;
                    }

                    // From row 5 down, columns 0 and 8 stay empty, and row 5 also leaves columns 1
                    // and 7 empty. Skipped cells still advance x, so the remaining bricks keep
                    // their columns.
                    if ((col == 0 && row >= 5) || (col == 8 && row >= 5) || (col <= 1 && row == 5) || (col >= 7 && row == 5))
                    {
                        x += spacing;
                    }
                    else
                    {
                        BrickConfig.BrickType selectedBrick = BrickTypeForCol(col, brickConfig.brickTypes,row);
                        

                        nouvelleBrique = Instantiate(selectedBrick.prefab);
                        nouvelleBrique.GetComponentInChildren<SpriteRenderer>().color = selectedBrick.color;
                        nouvelleBrique.name = selectedBrick.name;



                        if (nouvelleBrique.name != "Invincible")
                        {
                            nouvelleBrique.GetComponentInChildren<BrickVie>().nVie = selectedBrick.vie;
                            nouvelleBrique.GetComponentInChildren<BrickVie>().score = selectedBrick.points;
                        }
                        else
                        {
                            Destroy(nouvelleBrique.GetComponentInChildren<BrickVie>());
                        }
                        // Level 1 bricks sit 0.55 left of and 0.5 below their grid point.
                        nouvelleBrique.transform.position = new Vector3(x - 0.55f, y - 0.5f, 0);
                        x += spacing;
                    }

                }
                y -= 0.55f;
                x = startPosition.x;
            }
        }
    }

    BrickConfig.BrickType BrickTypeForRowLvl1(int row, List<BrickConfig.BrickType> brickTypes)
    {
        if (row == 0) return brickTypes[2];
        if (row == 1 || row == 2) return brickTypes[1];
        return brickTypes[0];
    }

    BrickConfig.BrickType BrickTypeForRowLvl2(int row, List<BrickConfig.BrickType> brickTypes)
    {
        if (row == 0 || row == 1) return brickTypes[3];
        if (row == 3) return brickTypes[1];
        if (row == 2 || row == 4) return brickTypes[2];
        return brickTypes[5];
    }

    BrickConfig.BrickType BrickTypeForRowLvl3(int row, List<BrickConfig.BrickType> brickTypes)
    {
        if (row == 0) return brickTypes[5];
        if (row == 1 || row ==3) return brickTypes[3];
        // Rows 0, 1 and 3 have already returned, so rows 2, 4 and 5 get entry 4 and rows from 6 on
        // get entry 5.
        if (row == 2 || row <= 5) return brickTypes[4];
        return brickTypes[5]; 
    }

    BrickConfig.BrickType BrickTypeForCol(int col, List<BrickConfig.BrickType> brickTypes, int row)
    {
        // Columns 0 and 8 take entry 5 on every row, and columns 2 and 6 take it on row 5. Column
        // 4 on row 0 takes entry 4. Every other cell falls back to the row rule.
        if(col ==0 || col == 8 || ((col == 2 || col == 6) && row ==5))
        {
            return brickTypes[5];
        }
        else if(col == 4 && row == 0)
        {
            return brickTypes[4];
        }
        return BrickTypeForRowLvl3(row, brickConfig.brickTypes); 
    }

    void Start()
    {
        startPosition = new Vector2(startPositionX, startPositionY);
        SpawnBrick(startPosition);
        // Polling starts only after the first grid exists, so totalBrick is not read as zero
        // before any brick is spawned.
        StartCoroutine(ChangementLevel());
    }

    public void FixedUpdate()
    {
        totalBrick = GameObject.FindGameObjectsWithTag("Brick").Length;
    }

    IEnumerator ChangementLevel()
    {
        // The short wait lets FixedUpdate refresh totalBrick before it is tested.
        yield return new WaitForSeconds(0.1f);
        if (totalBrick == 0)
        {
            lvlNumber--;
            if (lvlNumber != 0)
            {
                yield return new WaitForSeconds(1.5f);
                SpawnBrick(startPosition);
                // Clearing a level grants one life, with lives capped at 3.
                if(GameManager.Instance.lives < 3)
                {
                    GameManager.Instance.lives++;
                }
            }
            else if(lvlNumber ==0)
            {
                GameManager.Instance.GameWin();
            }
        }
        // Rescheduling stops at 0, so GameWin is called only once.
        if (lvlNumber != 0) StartCoroutine(ChangementLevel());
    }

   
}
