/*
 * Shares the current picture's texture path by e-mail or MMS, using the static subject and message
 * strings. Start removes the MMS button and repositions the grid when removal is flagged or no GSM
 * module exists. The two setup methods fill the strings with one of two fixed texts; until one
 * runs, they stay empty.
 */
using UnityEngine;

public class SharingButtonBehavior : MonoBehaviour
{

   [SerializeField]
   private UIButton MMMButton;

   public static string EmailMessage = string.Empty;
   public static string EmailSubject = string.Empty;
   public static string MMSMessage = string.Empty;

   public static bool NeedDestroyMMSButton = false;

   private void Start()
   {
       if (NeedDestroyMMSButton || !MMSSender.isGsmModuleExists())
       {
               NGUITools.DestroyImmediate(MMMButton.gameObject);
               // Forces the grid to re-lay the remaining buttons after the removal.
               GetComponent<UIGrid>().repositionNow = true;
       }
   
   }



   public void OnEmailButtonClick()
   {
       EmailSender.SharedEmail(EmailSubject, EmailMessage, GetActiveImageFilePath());
   }

   public void OnMMMSButtonClick()
   {
       MMSSender.SendMMS(MMSMessage, GetActiveImageFilePath());
   }

   /// <summary>
   /// Reads the picture at the game-state index from the active picture set, so the path follows
   /// whichever picture is current when the button is clicked.
   /// </summary>
   string GetActiveImageFilePath()
   {
       DLC.Picture currentPicture = DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex());
       return currentPicture.TexturePath;
   }

   public static void SetupGooldOldPuzzlesText()
   {
       EmailSubject = "Good Old Jigsaw Puzzles Game";
       EmailMessage = "I have just done this picture in the game \"Good Old Jigsaw Puzzles Game\"! \n You can enjoy this game on Google play - https://play.google.com/store/apps/details?id=com.example.jigsaw.good.old.puzzles or on the App Store - https://itunes.apple.com/app/id0000000000";
       MMSMessage="I have just done this picture in the game \"Good Old Jigsaw Puzzles Game\"!";
   }

   public static void SetupYourPuzzlesText()
   {
       EmailSubject = "Your Jigsaw Puzzles";
       // Unlike the other setup method, this text gives only one store link.
       EmailMessage = "I have just done this picture in the game \"Your Jigsaw Puzzles\"! \n You can enjoy this game on Google play - https://play.google.com/store/apps/details?id=com.example.androidjigsawpuzzles";
       MMSMessage = "I have just done this picture in the game \"Your Jigsaw Puzzles\"!";
   }
}
