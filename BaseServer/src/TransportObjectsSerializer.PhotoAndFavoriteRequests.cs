/*
 * Continues the same TypeModel subclass with Write and Read pairs for share, photo, album and
 * favorite request objects. They are written with switch statements but follow the same pattern as
 * the node request methods. Each Write accepts only its exact type and writes only non-default
 * values: zero integers, false flags, null strings and Guid.Empty are left out. Each Read walks
 * field headers until 0, creates and registers the object in whichever case runs first, overwrites
 * the matching property and skips unknown numbers. Favorite and album requests use field numbers
 * from 20 upward, while the photo paging requests start at 2.
 */
using System;
using System.Linq;
using ProtoBuf;

public sealed partial class TransportObjectsSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Completes the ShareRelatedRequest pair: field 2 is decoded back into ShareID with
    /// BclHelpers.ReadGuid, and any other field is skipped.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 2:
                    // The object is created at most once, in whichever case meets the first field,
                    // and is registered with the reader through NoteObject before the value is
                    // read into it.
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest(), reader);
                    obj.ShareID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                default:
                    // Unknown fields still create the object before being skipped, so a message
                    // made only of unknown fields returns a fresh default instance.
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest(), reader);
                    reader.SkipField();
                    break;
            }
        // A message with no fields never enters the loop, so the object is created here; this
        // method never returns null.
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Operations.ShareRelatedRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes the month query: Year in field 2, Month in 3, StartIndex in 4, Count in 5 and ShareId
    /// in 6.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest), ((object)obj).GetType());
        // One temporary is reused for all four integers, and each is written only when non-zero.
        // For example, Year 0, Month 3, StartIndex 0 and Count 50 write only fields 3 and 5, and
        // the reader leaves Year and StartIndex at the new object's defaults.
        int num;
        if ((num = obj.Year) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((num = obj.Month) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((num = obj.StartIndex) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((num = obj.Count) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        global::System.Guid tmp;
        // An empty ShareId is omitted. A non-empty one is written through BclHelpers as a nested
        // value, hence the String wire type.
        if ((tmp = obj.ShareId) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
    }
    /// <summary>
    /// Reads the month query. Each case overwrites its property, so a field repeated in the stream
    /// keeps its last value, and field order does not matter.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 2:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
                    obj.Year = reader.ReadInt32();
                    break;
                case 3:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
                    obj.Month = reader.ReadInt32();
                    break;
                case 4:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
                    obj.StartIndex = reader.ReadInt32();
                    break;
                case 5:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
                    obj.Count = reader.ReadInt32();
                    break;
                case 6:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
                    // The Guid comes back through BclHelpers.ReadGuid, matching the nested
                    // encoding used by the writer.
                    obj.ShareId = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosByMonthRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes NodePath in field 2 when not null, NumBefore and NumAfter in fields 3 and 4 when
    /// non-zero, and IsAlbumView in field 5 when true.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest), ((object)obj).GetType());
        string strTmp;
        if ((strTmp = obj.NodePath) != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(strTmp, writer);
        }
        int num;
        if ((num = obj.NumBefore) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((num = obj.NumAfter) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        bool flag;
        // false is never sent. IsAlbumView read back from a message without field 5 keeps whatever
        // the constructor or the passed object holds.
        if ((flag = obj.IsAlbumView) != false)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(flag, writer);
        }
    }
    /// <summary>
    /// Reads the preceding-photos query back, with the same field numbers 2 to 5 as the writer
    /// above.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 2:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest(), reader);
                    string strTmp2;
                    // A null string from the reader leaves NodePath unchanged instead of clearing
                    // it.
                    if ((strTmp2 = reader.ReadString()) != null) obj.NodePath = strTmp2;
                    break;
                case 3:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest(), reader);
                    obj.NumBefore = reader.ReadInt32();
                    break;
                case 4:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest(), reader);
                    obj.NumAfter = reader.ReadInt32();
                    break;
                case 5:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest(), reader);
                    obj.IsAlbumView = reader.ReadBoolean();
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.PhotosPrecedingRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes the favorite request with InstanceID in field 20 and NodePath in field 21, each left
    /// out at its default.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest), ((object)obj).GetType());
        global::System.Guid tmp;
        if ((tmp = obj.InstanceID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        string strTmp;
        if ((strTmp = obj.NodePath) != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(strTmp, writer);
        }
    }
    /// <summary>
    /// Reads fields 20 and 21 back into InstanceID and NodePath; any other field number is skipped.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 20:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest(), reader);
                    obj.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 21:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest(), reader);
                    string strTmp3;
                    if ((strTmp3 = reader.ReadString()) != null) obj.NodePath = strTmp3;
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.AddRemoveFavoriteRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes only InstanceID, in field 20, and nothing when it is Guid.Empty. A default request
    /// therefore serializes as an empty message, which the reader still turns into a new object.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest), ((object)obj).GetType());
        global::System.Guid tmp;
        if ((tmp = obj.InstanceID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
    }
    /// <summary>
    /// Restores InstanceID from field 20 and skips everything else.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 20:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest(), reader);
                    obj.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Favorites.GetFavoritesRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes the album page query: InstanceID in field 20, Index in 22, Count in 23 and ShareID in
    /// 24. Field 21 is not used by this type.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest), ((object)obj).GetType());
        global::System.Guid tmp;
        if ((tmp = obj.InstanceID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        int num;
        if ((num = obj.Index) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((num = obj.Count) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        // The same Guid temporary is reused for ShareID after InstanceID has been written.
        if ((tmp = obj.ShareID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
    }
    /// <summary>
    /// Reads the album page query; a field 21 found in the stream is not recognized here and is
    /// skipped.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 20:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest(), reader);
                    obj.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 22:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest(), reader);
                    obj.Index = reader.ReadInt32();
                    break;
                case 23:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest(), reader);
                    obj.Count = reader.ReadInt32();
                    break;
                case 24:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest(), reader);
                    obj.ShareID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetAlbumsRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes the album count query. It shares the InstanceID (20) and ShareID (24) numbering with
    /// GetAlbumsRequest but has no Index or Count.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest), ((object)obj).GetType());
        global::System.Guid tmp;
        if ((tmp = obj.InstanceID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        if ((tmp = obj.ShareID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
    }
    /// <summary>
    /// Restores InstanceID and ShareID from fields 20 and 24 and skips any other number.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 20:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest(), reader);
                    obj.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 24:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest(), reader);
                    obj.ShareID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumAlbumsRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes the in-album photo page query using the GetAlbumsRequest fields 20, 22, 23 and 24,
    /// plus AlbumTitle in field 25.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest), ((object)obj).GetType());
        global::System.Guid tmp;
        if ((tmp = obj.InstanceID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        int num;
        if ((num = obj.Index) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((num = obj.Count) != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
        }
        if ((tmp = obj.ShareID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        string strTmp;
        if ((strTmp = obj.AlbumTitle) != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(strTmp, writer);
        }
    }
    /// <summary>
    /// Reads the in-album photo page query, overwriting each property as its field arrives.
    /// </summary>
    private static global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest Read(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest obj, global::ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 20:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
                    obj.InstanceID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 22:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
                    obj.Index = reader.ReadInt32();
                    break;
                case 23:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
                    obj.Count = reader.ReadInt32();
                    break;
                case 24:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
                    obj.ShareID = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 25:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
                    string strTmp6;
                    // A null string leaves AlbumTitle unchanged.
                    if ((strTmp6 = reader.ReadString()) != null) obj.AlbumTitle = strTmp6;
                    break;
                default:
                    if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
                    reader.SkipField();
                    break;
            }
        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetPhotosInAlbumRequest(), reader);
        return obj;
    }

    /// <summary>
    /// Writes the in-album count query: InstanceID in field 20, ShareID in 24 and AlbumTitle in 25,
    /// each omitted at its default.
    /// </summary>
    private static void Write(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest obj, global::ProtoBuf.ProtoWriter writer)
    {
        if (((object)obj).GetType() != typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest))
            ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.TL.TransportObjects.Photos.GetNumInAlbumRequest), ((object)obj).GetType());
        global::System.Guid tmp;
        if ((tmp = obj.InstanceID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        if ((tmp = obj.ShareID) != global::System.Guid.Empty)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp, writer);
        }
        string strTmp;
        // A null AlbumTitle is left out, so a reader keeps the receiving object's existing title.
        if ((strTmp = obj.AlbumTitle) != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(strTmp, writer);
        }
    }
}
