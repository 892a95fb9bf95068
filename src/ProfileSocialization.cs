using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// данные профиля игрока для соц сетей
/// </summary>
public class ProfileSocialization
{
    /// <summary>
    /// группа значений (нода) для соц сетей
    /// </summary>
    const string SocializationNodeName = "socialization";
    //имена нод и атрибутов
    const string FacebookNode = "facebook";
    const string FacebookIdAtt = "fbid";
    const string FacebookPublishInstallAtt = "fbpi";
    const string FacebookUserNameAtt = "fbun";
    const string FacebookSentInvitesAtt = "fbsi";

    /// <summary>
    /// Ids are joined with a trailing ';' after each one. Example: a and b become "a;b;".
    /// </summary>
    const char SentUserIdsSeparator = ';'; //разделитель для идентификаторов юзеров приглашение которым отправлялось

    public ProfileSocialization()
    {

    }

    #region Fields
    /// <summary>
    /// идентификатор пользователя в фб
    /// </summary>
    public string FacebookId { get; set; }
    public bool PublishInstall { get; private set; }
    public string FacebookName { get; set; }
    /// <summary>
    /// The account counts as linked for any non-empty id; an empty attribute loads as empty and so
    /// reads as unlinked.
    /// </summary>
    public bool FacebookLinked { get { return !String.IsNullOrEmpty(FacebookId); } }

    List<string> sentInvitationUserIds = new List<string>();
    public string[] SentInivitationUserIds
    {
        get
        {
            // Returns null rather than an empty array when there are no invitations, so callers
            // must check for null.
            return sentInvitationUserIds.Count > 0 ? sentInvitationUserIds.ToArray() : null;
        }
    }

    /// <summary>
    /// привязывает идентификатор фб к профилю и сохраняет профиль
    /// </summary>
    public void LinkFacebookId(string id)
    {
        FacebookId = id;
        // Saves at once so the link is kept even if the game closes before the next save.
        Profile.Current.Save(true);
        GuiManager.ShowAlert("Facebook", "Hooray facebook linked:" + id);
    }

    public void UserPublishedInstall()
    {
        PublishInstall = true;
        Profile.Current.Save(true);
    }

    /// <summary>
    /// Сохранение информации о приглашении пользователей из соц.сетей
    /// </summary>
    /// <param name="userIds"></param>
    public void SentInvitationToUsers(List<string> userIds)
    {
        // Duplicates are skipped, but the list is only kept in memory until the profile is next
        // saved.
        foreach (var id in userIds)
        {
            if (!sentInvitationUserIds.Contains(id))
            {
                sentInvitationUserIds.Add(id);
            }
        }
    }

    string SentUserIdsAsString()
    {
        StringBuilder builder = new StringBuilder();
        foreach (var id in sentInvitationUserIds)
        {
            builder.Append(id);
            builder.Append(SentUserIdsSeparator);
        }

        return builder.ToString();
    }

    #endregion
    #region Serialization
    /// <summary>
    /// Серелизация данных для аккаунта на сохарнение
    /// </summary>
    /// <returns></returns>
    public String Serealize()
    {
        StringBuilder builder = new StringBuilder();

       builder.AppendFormat("<{0}>",SocializationNodeName);

        // Values are XML-escaped before being put in the attributes. A null id or name is written
        // as an empty string.
        builder.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\" {7}=\"{8}\"/>", 
            FacebookNode,FacebookIdAtt, System.Security.SecurityElement.Escape(FacebookId), 
            FacebookPublishInstallAtt, PublishInstall, FacebookUserNameAtt, System.Security.SecurityElement.Escape(FacebookName), FacebookSentInvitesAtt, System.Security.SecurityElement.Escape(SentUserIdsAsString()));

        builder.AppendFormat("</{0}>{1}", SocializationNodeName,Environment.NewLine);
        return builder.ToString();
    }
    /// <summary>
    /// загрузить данные соц сетей из xml профиля игрока
    /// </summary>
    /// <param name="profile"></param>
    /// <returns>объект с данными соц сетей</returns>
    public static ProfileSocialization Deserialize(XmlElement profile)
    
    {
        ProfileSocialization socializationData = new ProfileSocialization();

        var socializationNode = profile.SelectSingleNode(string.Format("{0}", SocializationNodeName)) as System.Xml.XmlElement;
        if (socializationNode != null)
        {
            var fbNode = socializationNode.SelectSingleNode(string.Format("{0}", FacebookNode)) as System.Xml.XmlElement;
            if (fbNode != null)
            {
                socializationData.FacebookId = fbNode.GetAttribute(FacebookIdAtt);
                socializationData.FacebookName = fbNode.GetAttribute(FacebookUserNameAtt); ;
                bool fqPublish = false;
                // If parsing fails, fqPublish becomes false, so a missing or bad attribute means
                // the install was not published.
                bool.TryParse(fbNode.GetAttribute(FacebookPublishInstallAtt), out fqPublish);
                socializationData.PublishInstall = fqPublish;

                string sendedInvites = fbNode.GetAttribute(FacebookSentInvitesAtt);

                // RemoveEmptyEntries drops the trailing empty item left by the separator, and
                // turns a missing attribute into an empty list.
                socializationData.sentInvitationUserIds = new List<string>(sendedInvites.Split(new char[]{SentUserIdsSeparator}, StringSplitOptions.RemoveEmptyEntries));

            }
        }

        return socializationData;
    }

    #endregion
}
