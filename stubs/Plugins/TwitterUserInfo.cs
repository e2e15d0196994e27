// Stands in for the Twitter plugin's user record (no member of it is used).
public class TwitterUserInfo
{
}
