/*
 * Drives a row of bricks and, on its child copies, each brick. A row object of type Instantiate
 * places one brick per position, hides a random few, and puts items in some of the hidden slots.
 * It records every slot in IsObstacleActive, TypeOfObjectInRow and ValueOfObstacle so the row can
 * be saved and rebuilt. Each brick takes its hit count from the score or from its parent's saved
 * values, shows it and colors itself by range. On each ball hit it counts down and writes the
 * count back to the parent; at zero it blasts, clears its slot and asks the parent whether the row
 * is empty.
 */
namespace Games.BricksBreaker
{
  using UnityEngine;
  using System.Collections;
  using System.Collections.Generic;
  using System;

  public class Row : MonoBehaviour
  {
    public GameObject Parent; 
    public RowType type;  
    public TextMesh NumberText;
    [System.Serializable]
    public struct Obstacles
    {
      public int TypeOfObject;  //type of object ---> (0-object/obstacle) (1-item/gift)
      public int Object;  //holds the id of the object/Item (obstacle/gift)
    }
    public GameObject[] ObjectsInRow;   //holds all the obstacles available in inspector
    public GameObject[] Positions;   //holds all the positions at which the obstacles can be instantiated
    public GameObject[] InstantiatedObjectsInRow;   //holds the ids of the obstacles that have been instatiated
    /// <summary>
    /// Remaining hits on a brick. DecrementHits never takes it below 0, and 0 starts the blast.
    /// </summary>
    private int HitsLeft;  //store the current value of the obstacle
    /// <summary>
    /// Slot index of this brick in the parent's per-slot arrays. ManageDifficulty sets it to -1 on
    /// the bricks it hides.
    /// </summary>
    public int myIndexInParent; 
    public SpriteRenderer SpriteColor;   //shows the particle effect of obstacle when it is about to blast
    public ParticleSystem particle; 
    public int currentYPositionNumber;    //holds the current yposition number of the row
    /// <summary>
    /// Index into StartColors chosen by SetColorOfObstacle for the brick's starting tint.
    /// </summary>
    private int randColorNum;
    private int tempValueOfObstacle;    //holds the currenty value of the obstacle
    /// <summary>
    /// Instantiate marks a row container; the other values are brick shapes and only change how
    /// NumberText is padded.
    /// </summary>
    public enum RowType { None, Square, TriUpRight, TriUpLeft, TriDownRight, TriDownLeft, Instantiate } 
    public GameObject[] Items;  //holds all items available in inspector
    public GameObject[] InstantiatedItems;  //holds the ids of items that have been instantiated
    /// <summary>
    /// Per slot, 1 when a brick or item is live there and -1 when empty. RestoreStateOfThisRow
    /// rebuilds only the slots set to 1.
    /// </summary>
    public int[] IsObstacleActive; //to check that is there any object present where the item is to be instaiated
    public int[] ValueOfObstacle;   //holds the current value of the obstacle
    /// <summary>
    /// When true on the row, OnEnable rebuilds from the saved arrays, and each child brick takes
    /// its count from ValueOfObstacle instead of from the score.
    /// </summary>
    public bool shouldRestoreData; //to restore the data
    public Obstacles[] TypeOfObjectInRow; //to restore the data

    // For storing the next color of gameobject

    public int Nextcolor;

    /// <summary>
    /// Upper bound used in OnCollisionEnter2D so the color blend gets stronger as the hit count
    /// falls.
    /// </summary>
    private int divisions;

    private int numberOfObjectsInRowInstantiated;
    private int randomSelectedObject;
    private int InstantiatedItemsnumber;
    /// <summary>
    /// Set on a hidden brick once an item has taken its position, so SetItems never places a second
    /// item there.
    /// </summary>
    public bool positionUsedByItem; //boolean to check if object is placed on that position
    private int randNum;

    //For rand
    public int[] usedUpnums;
    /// <summary>
    /// Number of extra items placed in the last pass of SetItems, and also the next write index
    /// into usedUpnums.
    /// </summary>
    private int position;
    private int uniqueNum;
    private int tempCount;

    void OnEnable()
    {
      // A row container either builds new slots or rebuilds saved ones; every other object is a
      // single brick.
      if (this.type == RowType.Instantiate)
      {
        if (!shouldRestoreData)
        {
          currentYPositionNumber = -1;
          InstantiateObjectsInRow();
          // ManageDifficulty must follow the fill, because it hides some bricks and then places
          // items only in hidden slots.
          ManageDifficulty();
        }
        else
        {
          RestoreStateOfThisRow();
        }
      }
      else
      {
        //For Obstacle 
        // Here decide Current value for Obstacle
        if (Parent.GetComponent<Row>().shouldRestoreData)
        {
          // A restored brick takes the saved count for its slot, so its Parent and myIndexInParent
          // must already be set when it is enabled.
          tempValueOfObstacle = HitsLeft = Parent.GetComponent<Row>().ValueOfObstacle[myIndexInParent];
        }
        else
        {
         
          // A new brick starts with as many hits as the current score. For example, a score of 12
          // gives 12, or 24 when the doubling below fires.
          tempValueOfObstacle = HitsLeft = GameManager.instance.currentScore;

          
          // Range(0, 10) yields 0 to 9, so only 8 and 9 double the count: a 2 in 10 chance.
          if (UnityEngine.Random.Range(0, 10) > 7)
          {
            tempValueOfObstacle = HitsLeft *= 2;
          }

        }
        
        // setting currentvalue from here

        NumberText.gameObject.SetActive(false);
        if (NumberText != null)
        {
          // Padding depends on shape: squares get none, right-facing triangles add a trailing
          // space to single digits, and other triangles add leading spaces.
          if (type == RowType.Square)
          {
            NumberText.text = "" + HitsLeft;
          }
          else if (type == RowType.TriUpRight || type == RowType.TriDownRight)
          {
            if (HitsLeft < 10)
            {
              NumberText.text = "" + HitsLeft + " ";
            }
            else
            {
              NumberText.text = "" + HitsLeft;
            }
          }
          else
          {
            if (HitsLeft < 10)
            {
              NumberText.text = "  " + HitsLeft;
            }
            else
            {
              NumberText.text = " " + HitsLeft;
            }
          }
        }
        //Setting temporary current value of obstacle in parent script to restore the data
        if (!Parent.GetComponent<Row>().shouldRestoreData)
        {
          Parent.GetComponent<Row>().ValueOfObstacle[myIndexInParent] = tempValueOfObstacle;
        }
        // Coloring needs HitsLeft already set, since the color range is chosen from it.
        SetColorOfObstacle();
        Obstacle.enabled = true;
        NumberText.gameObject.SetActive(true);
      }
    }



    public SpriteRenderer Obstacle;

    private float changeValue;
    /// <summary>
    /// Maps HitsLeft to a start color and sets Nextcolor and divisions for the hit blend. For
    /// example, 20 hits falls in 13 to 30, which gives color 0, Nextcolor 3 and divisions 25. At 5
    /// or fewer only the color (4) is set, so Nextcolor and divisions keep their earlier values.
    /// </summary>
    public void SetColorOfObstacle()
    {
      if (HitsLeft <= 5)
      {
        randColorNum = 4;
      }
      if (HitsLeft >= 6 && HitsLeft <= 12)
      {
       
        randColorNum = 3;

        Nextcolor = 4;
        divisions = 15;
   
      }
      else if (HitsLeft >= 13 && HitsLeft <= 30)
      {
       
        randColorNum = 0;  //For color green
        Nextcolor = 3;
        divisions = 25;
       

      }
      else if (HitsLeft >= 31 && HitsLeft <= 49)
      {
        
        randColorNum = 1;     //For color yellow

        Nextcolor = 0;
        divisions = 45;
        
      }
      else if (HitsLeft >= 50 && HitsLeft <= 70)
      {
        
        randColorNum = 2;   //For color red
        Nextcolor = 1;
        divisions = 65;
        
      }
      else if (HitsLeft >= 71)
      {
        
        randColorNum = 5;   //For color purple
        Nextcolor = 2;
        divisions =  80;

      }
      
      Obstacle.color = GameManager.instance.StartColors[randColorNum];
    }


    //instantiates Objects/obstacles in random positions with a random value in the row
    public void InstantiateObjectsInRow()
    {
      // Both branches below place prefab 0. Each slot is then marked live as type 0 and the brick
      // is linked to this row.
      for (int i = 0; i < Positions.Length; i++)
      {
        if (UnityEngine.Random.Range(0, 10) > 4)
        {
          randomSelectedObject = 0;
          InstantiatedObjectsInRow[i] = Instantiate(ObjectsInRow[randomSelectedObject], Positions[i].transform.position, Quaternion.identity);
        }
        else
        {
          randomSelectedObject = UnityEngine.Random.Range(0, ObjectsInRow.Length);
          randomSelectedObject = 0;
          InstantiatedObjectsInRow[i] = Instantiate(ObjectsInRow[randomSelectedObject], Positions[i].transform.position, Quaternion.identity);
        }
        IsObstacleActive[i] = 1;
        InstantiatedObjectsInRow[i].transform.parent = this.gameObject.transform;
        // Parent and myIndexInParent are set before SetActive(true) because the child's OnEnable
        // reads and writes the parent's arrays through them.
        InstantiatedObjectsInRow[i].GetComponent<Row>().Parent = this.gameObject;
        InstantiatedObjectsInRow[i].GetComponent<Row>().myIndexInParent = i;
        InstantiatedObjectsInRow[i].SetActive(true);
        TypeOfObjectInRow[i].TypeOfObject = 0;
        TypeOfObjectInRow[i].Object = randomSelectedObject;
        numberOfObjectsInRowInstantiated++;
      }
    }
    //Bring randomess in the row
    public void ManageDifficulty()
    {
      // There is a 6 in 10 chance to try hiding 4 to 6 bricks, otherwise 1 to 3, because an int
      // Range excludes its upper bound.
      if (UnityEngine.Random.Range(0, 10) >= 4)
      {
        randNum = UnityEngine.Random.Range(4, 7);
      }
      else
      {
        randNum = UnityEngine.Random.Range(1, 4);
      }
      // Each try picks a random slot and, if that slot is already hidden, one more random slot. If
      // both are already hidden the try is lost, so fewer than randNum bricks may be hidden.
      for (int i = 0; i < randNum; i++)
      {
        int rand = UnityEngine.Random.Range(0, InstantiatedObjectsInRow.Length);
        if (InstantiatedObjectsInRow[rand].activeInHierarchy)
        {
          // A hidden brick stays as a child, but its slot is marked empty in every per-slot array,
          // which lets SetItems use it.
          InstantiatedObjectsInRow[rand].SetActive(false);
          IsObstacleActive[rand] = -1;
          InstantiatedObjectsInRow[rand].GetComponent<Row>().myIndexInParent = -1;
          TypeOfObjectInRow[rand].TypeOfObject = -1;
          TypeOfObjectInRow[rand].Object = -1;
          numberOfObjectsInRowInstantiated--;
        }
        else
        {
          rand = UnityEngine.Random.Range(0, InstantiatedObjectsInRow.Length);
          if (InstantiatedObjectsInRow[rand].activeInHierarchy)
          {
            InstantiatedObjectsInRow[rand].SetActive(false);
            IsObstacleActive[rand] = -1;
            InstantiatedObjectsInRow[rand].GetComponent<Row>().myIndexInParent = -1;
            TypeOfObjectInRow[rand].TypeOfObject = -1;
            TypeOfObjectInRow[rand].Object = -1;
            numberOfObjectsInRowInstantiated--;
          }
        }
      }
      // Items go in only after hiding, since SetItems fills only hidden slots.
      SetItems();
    }

    //Sets item in the row
    public void SetItems()
    {
      // Items 0 and the last item are placed only while the score is above the ball count.
      if (GameManager.instance.currentScore > GameManager.instance.numberOfBalls)
      {
        // A result above 5 (6 to 9) is a 4 in 10 chance to search from the left; otherwise the
        // search runs from the right. Item 0 therefore lands in the first or the last free hidden
        // slot.
        if (UnityEngine.Random.Range(0, 10) > 5)
        {
          for (int i = 0; i < InstantiatedObjectsInRow.Length; i++)
          {
            // A slot qualifies only when it holds a hidden brick whose position no item has taken
            // yet.
            if (InstantiatedObjectsInRow[i].name.Contains("Obstacle"))
            {
              if (!InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem)
              {
                if (!InstantiatedObjectsInRow[i].activeInHierarchy)
                {
                  randomSelectedObject = 0;
                  InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem = true;
                  // The item is placed at the hidden brick's position and replaces the brick in
                  // InstantiatedObjectsInRow; the brick object itself stays a hidden child.
                  InstantiatedItems[InstantiatedItemsnumber] = Instantiate(Items[randomSelectedObject], InstantiatedObjectsInRow[i].transform.position, Quaternion.identity);
                  InstantiatedItems[InstantiatedItemsnumber].GetComponent<Break>().Parent = this.gameObject;
                  InstantiatedItems[InstantiatedItemsnumber].transform.parent = this.gameObject.transform;
                  InstantiatedItems[InstantiatedItemsnumber].SetActive(true);
                  IsObstacleActive[i] = 1;
                  InstantiatedObjectsInRow[i] = InstantiatedItems[InstantiatedItemsnumber];
                  InstantiatedObjectsInRow[i].GetComponent<Break>().myIndexInParent = i;
                  // Type 1 plus the item index is what the save data records for this slot.
                  TypeOfObjectInRow[i].TypeOfObject = 1;
                  TypeOfObjectInRow[i].Object = randomSelectedObject;
                  InstantiatedItemsnumber++;
                  // The break limits each search to one item.
                  break;
                }
              }
            }
          }
        }
        else
        {
          for (int i = InstantiatedObjectsInRow.Length - 1; i >= 0; i--)
          {
            if (InstantiatedObjectsInRow[i].name.Contains("Obstacle"))
            {
              if (!InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem)
              {
                if (!InstantiatedObjectsInRow[i].activeInHierarchy)
                {
                  randomSelectedObject = 0;
                  InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem = true;
                  InstantiatedItems[InstantiatedItemsnumber] = Instantiate(Items[randomSelectedObject], InstantiatedObjectsInRow[i].transform.position, Quaternion.identity);
                  InstantiatedItems[InstantiatedItemsnumber].GetComponent<Break>().Parent = this.gameObject;
                  InstantiatedItems[InstantiatedItemsnumber].transform.parent = this.gameObject.transform;
                  InstantiatedItems[InstantiatedItemsnumber].SetActive(true);
                  IsObstacleActive[i] = 1;
                  InstantiatedObjectsInRow[i] = InstantiatedItems[InstantiatedItemsnumber];
                  InstantiatedObjectsInRow[i].GetComponent<Break>().myIndexInParent = i;
                  TypeOfObjectInRow[i].TypeOfObject = 1;
                  TypeOfObjectInRow[i].Object = randomSelectedObject;
                  InstantiatedItemsnumber++;
                  break;
                }
              }
            }
          }
        }
        // Two more coin flips give a 1 in 2 chance to place the last item in Items, searching from
        // the left or the right with equal odds.
        if (UnityEngine.Random.Range(0, 10) >= 5)
        {
          if (UnityEngine.Random.Range(0, 10) >= 5)
          {
            for (int i = 0; i < InstantiatedObjectsInRow.Length; i++)
            {
              if (InstantiatedObjectsInRow[i].name.Contains("Obstacle"))
              {
                if (!InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem)
                {
                  if (!InstantiatedObjectsInRow[i].activeInHierarchy)
                  {
                    randomSelectedObject = Items.Length - 1;
                    InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem = true;
                    InstantiatedItems[InstantiatedItemsnumber] = Instantiate(Items[randomSelectedObject], InstantiatedObjectsInRow[i].transform.position, Quaternion.identity);
                    InstantiatedItems[InstantiatedItemsnumber].GetComponent<Break>().Parent = this.gameObject;
                    InstantiatedItems[InstantiatedItemsnumber].transform.parent = this.gameObject.transform;
                    InstantiatedItems[InstantiatedItemsnumber].SetActive(true);
                    IsObstacleActive[i] = 1;
                    InstantiatedObjectsInRow[i] = InstantiatedItems[InstantiatedItemsnumber];
                    InstantiatedObjectsInRow[i].GetComponent<Break>().myIndexInParent = i;
                    TypeOfObjectInRow[i].TypeOfObject = 1;
                    TypeOfObjectInRow[i].Object = randomSelectedObject;
                    InstantiatedItemsnumber++;
                    break;
                  }
                }
              }
            }
          }
          else
          {
            for (int i = InstantiatedObjectsInRow.Length - 1; i >= 0; i--)
            {
              if (InstantiatedObjectsInRow[i].name.Contains("Obstacle"))
              {
                if (!InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem)
                {
                  if (!InstantiatedObjectsInRow[i].activeInHierarchy)
                  {
                    randomSelectedObject = Items.Length - 1;
                    InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem = true;
                    InstantiatedItems[InstantiatedItemsnumber] = Instantiate(Items[randomSelectedObject], InstantiatedObjectsInRow[i].transform.position, Quaternion.identity);
                    InstantiatedItems[InstantiatedItemsnumber].GetComponent<Break>().Parent = this.gameObject;
                    InstantiatedItems[InstantiatedItemsnumber].transform.parent = this.gameObject.transform;
                    InstantiatedItems[InstantiatedItemsnumber].SetActive(true);
                    IsObstacleActive[i] = 1;
                    InstantiatedObjectsInRow[i] = InstantiatedItems[InstantiatedItemsnumber];
                    InstantiatedObjectsInRow[i].GetComponent<Break>().myIndexInParent = i;
                    TypeOfObjectInRow[i].TypeOfObject = 1;
                    TypeOfObjectInRow[i].Object = randomSelectedObject;
                    InstantiatedItemsnumber++;
                    break;
                  }
                }
              }
            }
          }
        }
      }
      // Once the score is above 2, a 6 in 10 chance fills up to three more free hidden slots with
      // distinct items.
      if (GameManager.instance.currentScore > 2 && UnityEngine.Random.Range(0, 10) >= 4)
      {
        position = 0;
        // Six slots are scanned here, and position counts the placements, stopping new items at
        // three.
        for (int i = 0; i < 6; i++)
        {
          if (InstantiatedObjectsInRow[i].name.Contains("Obstacle"))
          {
            if (!InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem)
            {
              if (!InstantiatedObjectsInRow[i].activeInHierarchy)
              {
                if (position < 3)
                {
                  // Range(1, Items.Length - 1) leaves out both item 0 and the last item, which the
                  // passes above use.
                  randomSelectedObject = ReturnUniqueNum(1, Items.Length - 1);
                  InstantiatedObjectsInRow[i].GetComponent<Row>().positionUsedByItem = true;
                  InstantiatedItems[InstantiatedItemsnumber] = Instantiate(Items[randomSelectedObject], InstantiatedObjectsInRow[i].transform.position, Quaternion.identity);
                  InstantiatedItems[InstantiatedItemsnumber].transform.parent = this.gameObject.transform;
                  InstantiatedItems[InstantiatedItemsnumber].GetComponent<Break>().Parent = this.gameObject;
                  InstantiatedItems[InstantiatedItemsnumber].SetActive(true);
                  IsObstacleActive[i] = 1;
                  InstantiatedObjectsInRow[i] = InstantiatedItems[InstantiatedItemsnumber];
                  InstantiatedObjectsInRow[i].GetComponent<Break>().myIndexInParent = i;
                  TypeOfObjectInRow[i].TypeOfObject = 1;
                  TypeOfObjectInRow[i].Object = randomSelectedObject;
                  InstantiatedItemsnumber++;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Redraws until the value differs from the first three entries of usedUpnums, then stores it
    /// at index position and advances position. For example, with usedUpnums {2, 0, 0}, Range(1, 3)
    /// yields 1 or 2, so only 1 can come back. The caller's position &lt; 3 check keeps the write
    /// index within those three entries.
    /// </summary>
    public int ReturnUniqueNum(int min, int max)
    {
      uniqueNum = UnityEngine.Random.Range(min, max);
      while (uniqueNum == usedUpnums[0] || uniqueNum == usedUpnums[1] || uniqueNum == usedUpnums[2])
      {
        uniqueNum = UnityEngine.Random.Range(min, max);
      }
      usedUpnums[position] = uniqueNum;
      position++;
      return uniqueNum;
    }
    
    // Restores rows to previous state
    public void RestoreStateOfThisRow()
    {
      if (shouldRestoreData)
      {
        // count packs the live slots to the front of InstantiatedObjectsInRow, while
        // myIndexInParent keeps the original slot i so hits still update the right saved entries.
        // For example, if only slots 1 and 4 are live, entries 0 and 1 get indices 1 and 4.
        int count = 0;
        for (int i = 0; i < IsObstacleActive.Length; i++)
        {
          if (IsObstacleActive[i] == 1)
          {
            if (TypeOfObjectInRow[i].TypeOfObject == 0)
            {
              InstantiatedObjectsInRow[count] = Instantiate(ObjectsInRow[TypeOfObjectInRow[i].Object], Positions[i].transform.position, Quaternion.identity);
              InstantiatedObjectsInRow[count].GetComponent<Row>().HitsLeft = ValueOfObstacle[i];
              InstantiatedObjectsInRow[count].transform.parent = this.gameObject.transform;
              // The child's OnEnable, run by SetActive(true), reads the same ValueOfObstacle entry
              // through Parent and myIndexInParent, so both are set before activation.
              InstantiatedObjectsInRow[count].GetComponent<Row>().Parent = this.gameObject;
              InstantiatedObjectsInRow[count].GetComponent<Row>().myIndexInParent = i;
              InstantiatedObjectsInRow[count].SetActive(true);
              // Redraws the number once the brick is active and its count is loaded.
              InstantiatedObjectsInRow[count].GetComponent<Row>().SetHitsLeftText();

            }
            else if (TypeOfObjectInRow[i].TypeOfObject == 1)
            {
              InstantiatedObjectsInRow[count] = Instantiate(Items[TypeOfObjectInRow[i].Object], Positions[i].transform.position, Quaternion.identity);
              InstantiatedObjectsInRow[count].transform.parent = this.gameObject.transform;
              InstantiatedObjectsInRow[count].GetComponent<Break>().Parent = this.gameObject;
              InstantiatedObjectsInRow[count].GetComponent<Break>().myIndexInParent = i;
              InstantiatedObjectsInRow[count].SetActive(true);
            }
            count++;
          }
        }
      }
    }

    public void CheckAndDestroy()
    {
      // Cancelling first makes this a debounce: the check runs once, 2 s after the last call. That
      // delay is longer than a brick's blast (about 0.04 s of shrinking from scale 1 plus a 1 s
      // wait), so a finished brick is already inactive when it is counted.
      CancelInvoke("CheckNowToDestroy");
      Invoke("CheckNowToDestroy", 2f);
    }

    public void CheckNowToDestroy()
    {
      tempCount = 0;
      // Only a row container owns slots to count.
      if (this.type == RowType.Instantiate)
      {
        for (int i = 0; i < InstantiatedObjectsInRow.Length; i++)
        {
          if (InstantiatedObjectsInRow[i] != null)
          {
            if (InstantiatedObjectsInRow[i].activeInHierarchy)
            {
              tempCount++;
            }
          }
        }
        // With no live child left, the whole row, hidden children included, is destroyed.
        if (tempCount == 0)
        {
          Destroy(this.gameObject);
        }
        else
        {
          tempCount = 0;
        }
      }
    }
    // Show Obstacle HitLeft text according to HitLeft value 
    //  single digit ---> 2
    //  Double digit --->10

    public void SetHitsLeftText()
    {
      // A count below 1 leaves the text unchanged while the brick blasts.
      if (NumberText != null && HitsLeft >= 1)
      {
        if (type == RowType.Square)
        {
          NumberText.text = "" + HitsLeft;
        }
        else if (type == RowType.TriUpRight || type == RowType.TriDownRight)
        {
          if (HitsLeft < 10)
          {
            NumberText.text = "" + HitsLeft + " ";
          }
          else
          {
            NumberText.text = "" + HitsLeft;
          }
        }
        else
        {
          if (HitsLeft < 10)
          {
            NumberText.text = "  " + HitsLeft;
          }
          else
          {
            NumberText.text = " " + HitsLeft;
          }
        }
      }
    }

    // On ball Collision decrements 1 in HitsLeft

    public void DecrementHits()
    {
      // The count stops at 0. The parent copy is updated on every hit, so saved data always holds
      // the current value.
      if (HitsLeft > 0)
      {
        HitsLeft--;
      }
      Parent.GetComponent<Row>().ValueOfObstacle[myIndexInParent] = HitsLeft;
      SetHitsLeftText();
      if (HitsLeft <= 0)
      {
        // The parent check is scheduled before the blast starts, and its 2 s delay lets Disable
        // clear this slot first.
        Parent.GetComponent<Row>().CheckAndDestroy(); // Check all row are Destroyed
        StartCoroutine(DestroyAnim());  
      }
      else
      {
        // A surviving brick gets a short punch of 0.2 over 0.25 s.
        iTween.PunchScale(this.gameObject, Vector2.one * 0.2f, 0.25f);
      }
    }



    // When obstacle HitLeft is 0 than it blasts

    // Implementation ParticleSystem
    // Set the obstacle color and 
    // than scale down the obstacle

    private IEnumerator DestroyAnim()
    {
      
      EnableParticleSystem();
      // Stopping iTween ends any running punch so it does not act on the scale while it shrinks.
      iTween.Stop(gameObject);
      // MoveTowards lands exactly on zero, so the loop ends; at 25 units per second, a scale of 1
      // takes about 0.04 s.
      while (transform.localScale.x != 0f)
      {
        transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 25f * Time.deltaTime);
        yield return null;
      }
      yield return null;
      yield return new WaitForSeconds(1f);
      // Disable runs only after the shrink and a 1 s wait for the particles.
      Disable();
    }

    public void EnableParticleSystem()
    {
      SpriteColor.gameObject.SetActive(false);
      SpriteColor.color = particle.startColor;
      particle.gameObject.SetActive(true);
    }

    // Destroy/Disable the Obstacle when HitLeft is 0

    public void Disable()
    {
      // -1 is the empty code in the saved row data, so a restore skips this slot. Hiding the
      // object lets CheckNowToDestroy count the brick as gone.
      Parent.GetComponent<Row>().IsObstacleActive[myIndexInParent] = -1;
      Parent.GetComponent<Row>().TypeOfObjectInRow[myIndexInParent].TypeOfObject = -1;
      Parent.GetComponent<Row>().TypeOfObjectInRow[myIndexInParent].Object = -1;
      gameObject.SetActive(false);
    }


    // When the ball hits the Row of Obstacle


    private void OnCollisionEnter2D(Collision2D colliderObject)
    {
      // Only objects tagged PlayerBall count as hits.
      if (colliderObject.gameObject.tag == "PlayerBall")
      {
        // HitsLeft is read before decrementing, so 1 means this hit destroys the brick.
        if (HitsLeft == 1)
        {
          GameManager.instance.AudioEffectSource.PlayOneShot(GameManager.instance.ExplodeSound, 1f);
        }

        // Set the color of obstacle 
        // according to the HitLeft value
        if (HitsLeft >= 9)
        {
          for(int i = 0; i < GameManager.instance.scoreSets.Length; i++)
          {
            if(GameManager.instance.scoreSets[i] == HitsLeft)
            {
              SetColorOfObstacle();
            }
          }
        }
        
        DecrementHits();

        // divisions minus the new count grows as the brick weakens. For example, divisions 25 with
        // 19 hits left gives 6, blending 6 × deltaTime of the way toward Nextcolor.
        changeValue = (divisions - HitsLeft);
      
        Obstacle.color = Color.Lerp(Obstacle.color, GameManager.instance.StartColors[Nextcolor], changeValue * Time.deltaTime);
      }
    }
  }
}
