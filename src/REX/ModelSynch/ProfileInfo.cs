/*
 * Stores a serializable profile identifier and name, both settable after construction. ProfInfo
 * returns the instance itself. Its setter copies both fields from another instance, so assigning
 * to it overwrites this object's values instead of replacing the reference.
 */
using System;
using REX.ModelSynch;

namespace REX.ModelSynch
{
   /// <summary>
   /// Class ProfileInfo.
   /// </summary>
   [Serializable()]
   public class ProfileInfo
   {
      #region Member
      private int profileId;
      private string profileName;
      #endregion

      #region Constructor: ProfileInfo
      /// <summary>
      /// Constructor: ProfileInfo
      /// </summary>
      public ProfileInfo(int ProfileId, string ProfileName)
      {
         this.profileId = ProfileId;
         this.profileName = ProfileName;
      }
      #endregion

      #region Method: IsValid
      public bool IsValid()
      {
         // Either part alone makes the profile valid. For example, id 0 with a zero-length name is
         // valid, and id -1 with name "A" is valid. Id -1 with a zero-length name is not valid.
         if (profileId > -1 || profileName.Length > 0)
            return true;

         return false;
      }
      #endregion

      #region Property: ProfileName
      /// <summary>
      /// Property ProfileName
      /// </summary>
      public string ProfileName
      {
         get { return profileName; }
         set { profileName = value; }
      }
      #endregion

      #region Property: ProfileId
      /// <summary>
      /// Property ProfileId
      /// </summary>
      public int ProfileId
      {
         get { return profileId; }
         set { profileId = value; }
      }
      #endregion

      #region Property: ProfInfo
      /// <summary>
      /// Property ProfileInfo
      /// </summary>
      public ProfileInfo ProfInfo
      {
         get { return this; }
         set 
         { 
            this.profileId = value.profileId;
            this.profileName = value.profileName;
         }
      }
      #endregion
   }
}
