    
    
    public sealed partial class TransportObjectsSerializer : ProtoBuf.Meta.TypeModel {
        
        /// <summary>
        /// Writes TLAPIResponseLong as at most one field. The exact-type check comes first, so an
        /// instance of a derived type is rejected through ThrowUnexpectedSubtype instead of being
        /// written with only the fields known here. A null obj throws at the GetType call before
        /// anything is written.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseLong obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseLong))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseLong), @obj.GetType());
            }
            // An OperationResult of zero is left out entirely. On the reading side, a missing
            // field 1 leaves the property as the new or supplied instance already holds it.
            // Example: 0 writes no bytes, while 42 writes the header for field 1 as a varint
            // followed by 42.
            long operationResult = @obj.OperationResult;
            if ((operationResult != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                // The value goes out as a plain int64 varint, so a negative result always takes
                // the full ten-byte varint length.
                ProtoBuf.ProtoWriter.WriteInt64(operationResult, writer);
            }
            else {
            }
        }
        
        /// <summary>
        /// Reads fields until ReadFieldHeader returns zero or less, which marks the end of the
        /// message or sub-item. obj may arrive null. The instance is created lazily the first time
        /// any field is seen, and the check after the loop creates one for an empty message, so the
        /// method never returns null.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseLong Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseLong obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    // Field numbers this type does not know are skipped rather than rejected, so
                    // data carrying extra fields still reads. An instance is created here as well,
                    // so a message made only of unknown fields still yields an object.
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseLong createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseLong();
                            // NoteObject registers the new instance with the reader before any
                            // field value is stored into it.
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseLong createdForResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseLong();
                            ProtoBuf.ProtoReader.NoteObject(createdForResult, reader);
                            @obj = createdForResult;
                        }
                        // If the stream holds field 1 more than once, each occurrence overwrites
                        // the property, so the last one wins.
                        long operationResult = reader.ReadInt64();
                        @obj.OperationResult = operationResult;
                        break;
                }
            }
            // Reached with obj still null only when the message had no fields at all, such as a
            // zero OperationResult written as no bytes. The caller then receives a freshly
            // constructed instance.
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseLong emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseLong();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// Writes DoubleIndexDictionary as a repeated field 1, one length-delimited sub-message per
        /// entry, which is the shape protobuf-net uses for maps. A null dictionary writes nothing,
        /// and so does an empty one, so a reader cannot tell the two apart.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary), @obj.GetType());
            }
            global::System.Collections.Generic.SortedDictionary<int, global::System.Collections.Generic.SortedDictionary<int, int>> dictionary = @obj.DoubleIndexDictionary;
            if ((dictionary == null)) {
            }
            else {
                global::System.Collections.Generic.SortedDictionary<int, global::System.Collections.Generic.SortedDictionary<int, int>> source = dictionary;
                // The enumerator is taken through the generic interface, so the finally block
                // below checks it for null before disposing.
                global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>>> enumerator = source.GetEnumerator();
                try {
                    global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>> entry;
                    // Entries come out in the SortedDictionary's ascending key order. Example: {3:
                    // {1: 5}, 7: {}} writes two field-1 records, first the one for key 3 and then
                    // the one for key 7.
                    while ((enumerator.MoveNext() == true)) {
                        entry = ((global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>>)(enumerator.Current));
                        ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        // StartSubItem and EndSubItem frame each entry so the writer can fill in
                        // the length prefix once the nested body is known. The KeyValuePair<int,
                        // SortedDictionary<int, int>> overload writes the outer key and the inner
                        // map between them.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        global::TransportObjectsSerializer.Write(entry, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally {
                    // Disposal sits in finally, so the enumerator is released even when a nested
                    // Write throws partway through the dictionary.
                    if ((enumerator != null)) {
                        enumerator.Dispose();
                    }
                }
            }
        }
        
        /// <summary>
        /// Field-1 records are added into the existing DoubleIndexDictionary when there is one,
        /// extending it rather than replacing it. Only when the property was null is a new
        /// SortedDictionary made and assigned.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary createdForDictionary = new global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary();
                            ProtoBuf.ProtoReader.NoteObject(createdForDictionary, reader);
                            @obj = createdForDictionary;
                        }
                        global::System.Collections.Generic.SortedDictionary<int, global::System.Collections.Generic.SortedDictionary<int, int>> dictionary = @obj.DoubleIndexDictionary;
                        // original keeps the reference the property held before reading. The code
                        // after the loop compares against it to decide whether a newly created
                        // dictionary must be assigned.
                        global::System.Collections.Generic.SortedDictionary<int, global::System.Collections.Generic.SortedDictionary<int, int>> original = dictionary;
                        if ((dictionary == null)) {
                            dictionary = new global::System.Collections.Generic.SortedDictionary<int, global::System.Collections.Generic.SortedDictionary<int, int>>();
                        }
                        // All consecutive field-1 records are taken in one pass.
                        // TryReadFieldHeader moves on only when the next header has this same
                        // field number; otherwise the outer loop sees the next header.
                        int field = reader.FieldNumber;
                    do {
                            global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>> entry;
                            // Each record starts from a default pair, Key 0 and a null inner map,
                            // so a record that omits its key is stored under key 0.
                            entry = default(global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>>);
                            global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>> defaultEntry = entry;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            // The typed Read returns the filled pair as a new value, because
                            // KeyValuePair cannot be changed in place; readEntry is the only copy
                            // holding the data.
                            global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>> readEntry = ((global::System.Collections.Generic.KeyValuePair<int, global::System.Collections.Generic.SortedDictionary<int, int>>)(global::TransportObjectsSerializer.Read(defaultEntry, reader)));
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // SortedDictionary.Add throws ArgumentException on a duplicate key,
                            // whether it repeats within the stream or matches an entry already in
                            // a supplied dictionary. Two records both keyed 3 therefore fail the
                            // whole read.
                            dictionary.Add(readEntry.Key, readEntry.Value);
                        }
                        while (reader.TryReadFieldHeader(field));
                        // When the dictionary is the one already on obj, original becomes null and
                        // no assignment happens. When it was created above, it is assigned to
                        // DoubleIndexDictionary here.
                        original = ((dictionary == original) ? null : dictionary);
                        if ((original != null)) {
                            @obj.DoubleIndexDictionary = original;
                        }
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseDoubleIndexDictionary();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// TLAPIResponseInfoBox has no serialized fields. After the subtype check nothing is
        /// written, so its message body is empty.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox), @obj.GetType());
            }
        }
        
        /// <summary>
        /// Every field number is unknown to this type and gets skipped. The result is the supplied
        /// instance, or a new empty one when obj was null.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseInfoBox();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// The two flags are written as fields 1 and 2 only when true, and the token as field 3
        /// only when it is not null. An instance with both flags false and no token writes no
        /// bytes.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo), @obj.GetType());
            }
            bool newTrialStarted = @obj.NewTrialStarted;
            if ((newTrialStarted == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                // Booleans are written as varints, so a true flag costs its header plus one byte.
                ProtoBuf.ProtoWriter.WriteBoolean(newTrialStarted, writer);
            }
            else {
            }
            bool alreadyHadTrial = @obj.AlreadyHadTrial;
            if ((alreadyHadTrial == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(alreadyHadTrial, writer);
            }
            else {
            }
            // An empty string is not null, so it is still written as field 3 with length zero and
            // reads back as an empty string rather than staying unset.
            string newBrowserInstanceToken = @obj.NewBrowserInstanceToken;
            if ((newBrowserInstanceToken == null)) {
            }
            else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(newBrowserInstanceToken, writer);
            }
        }
        
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                // flag is shared by cases 1 and 2, and each case assigns it before using it.
                bool flag;
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo createdForNewTrial = new global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo();
                            ProtoBuf.ProtoReader.NoteObject(createdForNewTrial, reader);
                            @obj = createdForNewTrial;
                        }
                        // Write never emits false, but a false value that arrives from another
                        // sender is assigned all the same. A field that is absent leaves the
                        // property as the instance already holds it.
                        flag = reader.ReadBoolean();
                        @obj.NewTrialStarted = flag;
                        break;
                    case 2:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo createdForHadTrial = new global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo();
                            ProtoBuf.ProtoReader.NoteObject(createdForHadTrial, reader);
                            @obj = createdForHadTrial;
                        }
                        flag = reader.ReadBoolean();
                        @obj.AlreadyHadTrial = flag;
                        break;
                    case 3:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo createdForToken = new global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo();
                            ProtoBuf.ProtoReader.NoteObject(createdForToken, reader);
                            @obj = createdForToken;
                        }
                        // The null check guards the setter, so only a string actually read from
                        // the stream replaces NewBrowserInstanceToken.
                        string browserToken = reader.ReadString();
                        if ((browserToken != null)) {
                            @obj.NewBrowserInstanceToken = browserToken;
                        }
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseTrialInfo();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// Writes each UserResults element as its own field-1 varint of the enum's int value,
        /// unpacked. A null or empty array writes nothing. Example: an array whose elements cast to
        /// int are 2 and 0 writes header 1 then 2, then header 1 then 0. Zero elements are kept
        /// here, unlike the zero scalars skipped elsewhere.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares), @obj.GetType());
            }
            global::SharedClasses.Defines.TLAPIResult[] userResults = @obj.UserResults;
            if ((userResults == null)) {
            }
            else {
                global::SharedClasses.Defines.TLAPIResult[] results = userResults;
                for (int index = 0; (index < results.Length); index = (index + 1)) {
                    global::SharedClasses.Defines.TLAPIResult result = results[index];
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                    // The cast to int carries whatever number the enum value holds, including one
                    // that matches no named member.
                    ProtoBuf.ProtoWriter.WriteInt32(((int)(result)), writer);
                }
            }
        }
        
        /// <summary>
        /// Accepts both encodings of a repeated field 1: separate varint records, or one
        /// length-delimited packed block. New values are appended after any already present in the
        /// array on obj.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares createdForResults = new global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares();
                            ProtoBuf.ProtoReader.NoteObject(createdForResults, reader);
                            @obj = createdForResults;
                        }
                        // existing is captured before reading so the merge below can place old
                        // values ahead of the new ones.
                        global::SharedClasses.Defines.TLAPIResult[] existing = @obj.UserResults;
                        global::SharedClasses.Defines.TLAPIResult[] merged;
                        global::System.Collections.Generic.List<global::SharedClasses.Defines.TLAPIResult> readValues = new global::System.Collections.Generic.List<global::SharedClasses.Defines.TLAPIResult>();
                        int fieldOrOffset;
                        // A wire type other than String means unpacked records. The do/while takes
                        // the current value and then each following record that has the same field
                        // number.
                        if ((reader.WireType != global::ProtoBuf.WireType.String)) {
                            fieldOrOffset = reader.FieldNumber;
                    do {
                                // Each int is cast straight to TLAPIResult with no check that it
                                // names a defined member, so unknown numbers pass through as raw
                                // enum values.
                                readValues.Add(((global::SharedClasses.Defines.TLAPIResult)(reader.ReadInt32())));
                            }
                            while (reader.TryReadFieldHeader(fieldOrOffset));
                        }
                        else {
                            // A String wire type marks a packed block. HasSubValue keeps returning
                            // true until the block's length is used up, and EndSubItem then
                            // returns to the enclosing message.
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            while ((ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, reader) == true)) {
                                readValues.Add(((global::SharedClasses.Defines.TLAPIResult)(reader.ReadInt32())));
                            }
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        }
                        global::SharedClasses.Defines.TLAPIResult[] existingCopy = existing;
                        int existingLength;
                        // A null existing array counts as length zero, so the merge is then just
                        // the values read now.
                        if ((existing == null)) {
                            existingLength = 0;
                        }
                        else {
                            existingLength = existingCopy.Length;
                        }
                        // fieldOrOffset is reused here as the copy offset into the new array.
                        // Worked example: existing [A, B] and read values [C] give a new array of
                        // length 3 holding A, B, C, with C copied at offset 2.
                        fieldOrOffset = existingLength;
                        // A new array is allocated on every pass through this case, so the
                        // previous array object is never modified; obj receives the new one.
                        merged = new global::SharedClasses.Defines.TLAPIResult[(existingLength + readValues.Count)];
                        if ((fieldOrOffset != 0)) {
                            // The copy is skipped when there is nothing to carry over, which also
                            // avoids calling CopyTo on a null existing array.
                            existing.CopyTo(merged, 0);
                        }
                        readValues.CopyTo(merged, fieldOrOffset);
                        if ((merged != null)) {
                            @obj.UserResults = merged;
                        }
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseCreateShares();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// Writes FileOperationID as string field 1 when it is not null. A null ID leaves the
        /// message empty.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp), @obj.GetType());
            }
            string fileOperationId = @obj.FileOperationID;
            if ((fileOperationId == null)) {
            }
            else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(fileOperationId, writer);
            }
        }
        
        /// <summary>
        /// Reads field 1 into FileOperationID and skips any other field. An empty message returns
        /// an instance whose ID is whatever its constructor set.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp Read(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp createdForSkip = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp createdForId = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp();
                            ProtoBuf.ProtoReader.NoteObject(createdForId, reader);
                            @obj = createdForId;
                        }
                        string fileOperationId = reader.ReadString();
                        // The setter runs only for a non-null string read from the stream.
                        if ((fileOperationId != null)) {
                            @obj.FileOperationID = fileOperationId;
                        }
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp emptyResult = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseAsyncFileOp();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// The field numbers in use are 1, 4, 6, 7, 8 and 9. Numbers 2, 3 and 5 are not written,
        /// and a reader meeting them skips them. Zero scalars are left out, so a reader cannot tell
        /// a zero from an absent field.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState), @obj.GetType());
            }
            // Progress goes out as a fixed 8-byte double. The test is progress != 0, so 0.0 and
            // -0.0 both leave the field out, while NaN is written because NaN compares unequal to
            // zero.
            double progress = @obj.Progress;
            if ((progress != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed64, writer);
                ProtoBuf.ProtoWriter.WriteDouble(progress, writer);
            }
            else {
            }
            // Each FailedNodes entry becomes one field-4 sub-message through the
            // KeyValuePair<string, TLAPIResult> overload. Enumerating a ConcurrentDictionary takes
            // no snapshot, so an entry added or removed by another thread during the write may or
            // may not appear.
            global::System.Collections.Concurrent.ConcurrentDictionary<string, global::SharedClasses.Defines.TLAPIResult> failedNodes = @obj.FailedNodes;
            if ((failedNodes == null)) {
            }
            else {
                global::System.Collections.Concurrent.ConcurrentDictionary<string, global::SharedClasses.Defines.TLAPIResult> source = failedNodes;
                global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult>> enumerator = source.GetEnumerator();
                try {
                    global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult> entry;
                    while ((enumerator.MoveNext() == true)) {
                        entry = ((global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult>)(enumerator.Current));
                        ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        global::TransportObjectsSerializer.Write(entry, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally {
                    if ((enumerator != null)) {
                        enumerator.Dispose();
                    }
                }
            }
            // _state and _command are read from the fields directly and written as int32 varints
            // under numbers 6 and 7, each only when non-zero.
            int state = @obj._state;
            if ((state != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(state, writer);
            }
            else {
            }
            int command = @obj._command;
            if ((command != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(command, writer);
            }
            else {
            }
            // TotalNodes follows the same rule: zero is not written, and any other value is
            // written as field 8.
            int totalNodes = @obj.TotalNodes;
            if ((totalNodes != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(totalNodes, writer);
            }
            else {
            }
            // CurrentItemSize is nullable, so the test is HasValue rather than non-zero. A value
            // of 0.0 is still written as field 9 and only null is left out, which keeps zero apart
            // from no value, unlike Progress.
            double? currentItemSize = @obj.CurrentItemSize;
            if (currentItemSize.HasValue) {
                double itemSize = currentItemSize.GetValueOrDefault();
                ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed64, writer);
                ProtoBuf.ProtoWriter.WriteDouble(itemSize, writer);
            }
        }
        
        /// <summary>
        /// Each known field is read onto the instance, which is created on the first field seen.
        /// Field 4 adds entries to FailedNodes, and the scalar fields overwrite their members.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState Read(global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                // original is declared outside the switch and is used only by case 4.
                global::System.Collections.Concurrent.ConcurrentDictionary<string, global::SharedClasses.Defines.TLAPIResult> original;
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForSkip = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForProgress = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForProgress, reader);
                            @obj = createdForProgress;
                        }
                        // The zero start value is overwritten at once by ReadDouble, which reads
                        // the fixed 8-byte value that Write produced.
                        double progress = 0;
                        progress = reader.ReadDouble();
                        @obj.Progress = progress;
                        break;
                    case 4:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForFailedNodes = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForFailedNodes, reader);
                            @obj = createdForFailedNodes;
                        }
                        // When FailedNodes already exists, the entries read here are added to it.
                        // When it is null, a new ConcurrentDictionary is built and assigned after
                        // the loop.
                        global::System.Collections.Concurrent.ConcurrentDictionary<string, global::SharedClasses.Defines.TLAPIResult> failedNodes = @obj.FailedNodes;
                        original = failedNodes;
                        if ((failedNodes == null)) {
                            failedNodes = new global::System.Collections.Concurrent.ConcurrentDictionary<string, global::SharedClasses.Defines.TLAPIResult>();
                        }
                        // As with the other maps, the do/while takes every consecutive record
                        // carrying field number 4.
                        int field = reader.FieldNumber;
                    do {
                            global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult> entry;
                            entry = default(global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult>);
                            // Each entry starts from a default pair with a null string Key and the
                            // default TLAPIResult value.
                            global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult> defaultEntry = entry;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult> readEntry = ((global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult>)(global::TransportObjectsSerializer.Read(defaultEntry, reader)));
                            // After EndSubItem, the pair is added through ICollection.Add. On a
                            // ConcurrentDictionary this throws ArgumentException when the key is
                            // already present and ArgumentNullException when the key is null, so a
                            // record without a key fails the read.
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, global::SharedClasses.Defines.TLAPIResult>>)(failedNodes)).Add(readEntry);
                        }
                        while (reader.TryReadFieldHeader(field));
                        // Only a dictionary created in this case is assigned back to FailedNodes;
                        // an existing one has already been added to in place.
                        original = ((failedNodes == original) ? null : failedNodes);
                        if ((original != null)) {
                            @obj.FailedNodes = original;
                        }
                        break;
                    case 6:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForState = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForState, reader);
                            @obj = createdForState;
                        }
                        // _state is stored as the raw int from the stream, with no range check
                        // against the values it is meant to hold.
                        int state = 0;
                        state = reader.ReadInt32();
                        @obj._state = state;
                        break;
                    case 7:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForCommand = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForCommand, reader);
                            @obj = createdForCommand;
                        }
                        // _command is stored the same way, raw and unchecked.
                        int command = 0;
                        command = reader.ReadInt32();
                        @obj._command = command;
                        break;
                    case 8:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForTotalNodes = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForTotalNodes, reader);
                            @obj = createdForTotalNodes;
                        }
                        int totalNodes = 0;
                        totalNodes = reader.ReadInt32();
                        @obj.TotalNodes = totalNodes;
                        break;
                    case 9:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState createdForItemSize = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                            ProtoBuf.ProtoReader.NoteObject(createdForItemSize, reader);
                            @obj = createdForItemSize;
                        }
                        // Any field-9 record sets CurrentItemSize to a value, 0.0 included. Only a
                        // missing field 9 leaves the property as the instance had it.
                        global::System.Nullable<double> itemSize = new global::System.Nullable<double>(reader.ReadDouble());
                        @obj.CurrentItemSize = itemSize;
                        break;
                }
            }
            // An empty message yields a new instance, so every member keeps its constructor value.
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState emptyResult = new global::BaseServer.TransportObjects.Operations.Transfers.TLAPIResponseFileOpState();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// Writes RootNodeList as repeated field-1 sub-messages, one per Guid and
        /// GeneralInstanceSharesResponseInstance pair, through the KeyValuePair overload that key
        /// 77 also reaches. Dictionary order is not defined, so the order of records follows the
        /// enumerator.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes), @obj.GetType());
            }
            global::System.Collections.Generic.Dictionary<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> rootNodeList = @obj.RootNodeList;
            if ((rootNodeList == null)) {
            }
            else {
                global::System.Collections.Generic.Dictionary<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> source = rootNodeList;
                // Dictionary's enumerator is a struct, so it is disposed through IDisposable in
                // finally and needs no null check, unlike the interface enumerators above.
                global::System.Collections.Generic.Dictionary<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance>.Enumerator enumerator = source.GetEnumerator();
                try {
                    global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> entry;
                    while ((enumerator.MoveNext() == true)) {
                        entry = ((global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance>)(enumerator.Current));
                        // Each entry is length-delimited under field 1, with the Guid key and the
                        // instance value written inside by the pair overload.
                        ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        global::TransportObjectsSerializer.Write(entry, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally {
                    ((global::System.IDisposable)(enumerator)).Dispose();
                }
            }
        }
        
        /// <summary>
        /// Field-1 records are merged into RootNodeList. The dictionary is created only when the
        /// property is null, and is assigned only in that case.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                    case 1:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes createdForNodes = new global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes();
                            ProtoBuf.ProtoReader.NoteObject(createdForNodes, reader);
                            @obj = createdForNodes;
                        }
                        global::System.Collections.Generic.Dictionary<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> rootNodes = @obj.RootNodeList;
                        global::System.Collections.Generic.Dictionary<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> original = rootNodes;
                        if ((rootNodes == null)) {
                            rootNodes = new global::System.Collections.Generic.Dictionary<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance>();
                        }
                        int field = reader.FieldNumber;
                    do {
                            global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> entry;
                            // The default pair has Guid.Empty as its key and a null value, so a
                            // record lacking either part reads with those.
                            entry = default(global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance>);
                            global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> defaultEntry = entry;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance> readEntry = ((global::System.Collections.Generic.KeyValuePair<global::System.Guid, global::SharedClasses.RestTransportObjects.APIv1.User.GeneralInstanceSharesResponseInstance>)(global::TransportObjectsSerializer.Read(defaultEntry, reader)));
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            // Dictionary.Add throws ArgumentException on a duplicate Guid,
                            // including one already present in a supplied dictionary.
                            rootNodes.Add(readEntry.Key, readEntry.Value);
                        }
                        while (reader.TryReadFieldHeader(field));
                        // Comparing references tells apart a dictionary created here, which is
                        // assigned, from the existing one, which was filled in place.
                        original = ((rootNodes == original) ? null : rootNodes);
                        if ((original != null)) {
                            @obj.RootNodeList = original;
                        }
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseRootNodes();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// TLAPIResponseLicenseUsers has no serialized fields, so only the subtype check runs and
        /// the message stays empty.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers), @obj.GetType());
            }
        }
        
        /// <summary>
        /// Reading skips every field and returns the supplied instance, or a new one when obj was
        /// null.
        /// </summary>
        private static global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers Read(global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers obj, ProtoBuf.ProtoReader reader) {
            int fieldNumber;
        while ((0 < (fieldNumber = reader.ReadFieldHeader()))) {
                
                switch (fieldNumber) {
                    
                    default:
                        if ((@obj == null)) {
                            global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers createdForSkip = new global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers();
                            ProtoBuf.ProtoReader.NoteObject(createdForSkip, reader);
                            @obj = createdForSkip;
                        }
                        reader.SkipField();
                        break;
                }
            }
            if ((@obj == null)) {
                global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers emptyResult = new global::BaseServer.TransportObjects.Operations.TLAPIResponseLicenseUsers();
                ProtoBuf.ProtoReader.NoteObject(emptyResult, reader);
                @obj = emptyResult;
            }
            return @obj;
        }
        
        /// <summary>
        /// Writes DeviceName as field 1 when it is not null, _photoIndexer as field 2 when it is
        /// non-zero, and HideInstance as field 3 only when true. A default instance with no name
        /// writes no bytes.
        /// </summary>
        private static void Write(global::BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings obj, ProtoBuf.ProtoWriter writer) {
            if ((@obj.GetType() != typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings))) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::BaseServer.TransportObjects.Operations.TLAPIResponseDeviceSettings), @obj.GetType());
            }
            string deviceName = @obj.DeviceName;
            if ((deviceName == null)) {
            }
            else {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(deviceName, writer);
            }
            // _photoIndexer is read from the field itself and written as an int32 varint. A
            // negative value takes ten bytes on the wire under protobuf's int32 encoding.
            int photoIndexer = @obj._photoIndexer;
            if ((photoIndexer != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(photoIndexer, writer);
            }
            else {
            }
            // A false HideInstance is left out, so a reader sees false only through the default
            // held by its instance.
            bool hideInstance = @obj.HideInstance;
            if ((hideInstance == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(hideInstance, writer);
            }
            else {
            }
        }
    }
