using Xunit;

namespace Social;

/// <summary>Job 45: contact support mails an encrypted device snapshot through the Android share plugin.</summary>
public class ContactTests : SocialTest
{
	[Fact]
	public void ContactButtonMailsAnEncryptedSnapshotToSupport()
	{
		Boot();
		var said = Run("wait 3", "click settingButton", "wait 1", "click ContactUs", "wait 1");
		int at = said.IndexOf("Java com.welrinor.socialshare.SocialShareManager.SendMail(");
		Assert.True(at >= 0, "no mail reached the Java bridge");
		var mail = said.Substring(at);
		Assert.Contains("Frozen Pop Feedback , feedback@support.example)", mail);
		Assert.Matches("[A-Za-z0-9+/]{200,}=*", mail); // the snapshot travels as one encrypted block
		Assert.DoesNotContain("billingStatus", mail);
		Assert.DoesNotContain("purchasedIds", mail);
	}
}
