/*
 * Builds a new-user analytics event from optional profile, device and install fields, then queues
 * it. Every public NewUser overload forwards to CreateNewUser and passes null for the fields it
 * does not take. CreateNewUser adds one Hashtable entry for each supplied value, keyed by the
 * server field name found in GA_ServerFieldTypes.Fields, and hands the table to GA_Queue under the
 * GA_User category. A table with no entries is dropped with a warning.
 */
using System.Collections;

/// <summary>
/// New user record. Create a new record by calling NewUser.
/// 
/// Example : GA_User.NewUser(GA_User.Gender.Male, genderDate, friendcount);
/// </summary>
public class GA_User
{
	/// <summary>
	/// Unknown is 0, so a default Gender writes no gender field at all.
	/// </summary>
	public enum Gender
	{
		Unknown = 0,
		Male,
		Female
	}
	
	public GA_User()
	{
	}
	
	// call this when the user is created
	public void NewUser(Gender gender, int? birth_year, int? friend_count)
	{
		// Only the three profile values are sent. With Gender.Unknown, a null or zero birth year
		// and a null friend count, the table stays empty and nothing is queued.
		CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}
	
	// open and crash specific call
	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, 
	                    string osVersion, string sdk, string android_adID)
	{
		// The install fields and facebookID are passed as null, and android_adID moves to the last
		// parameter position.
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);
	}
	
	// call can also include install specific fields
	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, 
	                    string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, 
	                    string installAd, string installKeyword, string facebookID, string android_adID)
	{
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, 
		              osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, 
		              installAd, installKeyword, facebookID, android_adID);
	}
	
	// global call
	void CreateNewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, 
	                   string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, 
	                   string installAd, string installKeyword, string facebookID, string android_adID)
	{
		Hashtable eventTable = new Hashtable();
		
		// Gender is stored as the char 'M' or 'F', not as a string like the other fields, and
		// Unknown adds nothing.
		if (gender == Gender.Male)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
		else if (gender == Gender.Female)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
		
		// A birth year of 0 counts as absent, but a friend count of 0 is still sent as "0".
		if (birth_year != null && birth_year.Value != 0)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
		
		if (friend_count != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
		
		// Each remaining field is added only when it is non-null, so an empty string is still
		// sent.
		if (ios_id != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
		
		if (android_id != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
		
		if (platform != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
		
		if (device != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
		
		if (os != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
		
		if (osVersion != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
		
		if (sdk != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
		
		if (installPublisher != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
		
		if (installSite != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
		
		if (installCampaign != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
		
		if (installAdgroup != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
		
		if (installAd != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
		
		if (installKeyword != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);
		
		if (facebookID != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);
		
		if (android_adID != null)
			eventTable.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID);
		
		// Example: NewUser(Gender.Unknown, 0, null) reaches here with Count 0, logs the warning
		// and returns without queuing.
		if(eventTable.Count == 0)
		{
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;
		}
		
		// Only reached when at least one field was added.
		GA_Queue.AddItem(eventTable, GA_Submit.CategoryType.GA_User, false);
	}
}
