/*
 * Packs a message header into a single 64-bit value. Each property clears and sets only its own
 * bit range of data, so setting one field leaves the others intact. The public constructor wraps a
 * raw value read from the wire, and the internal one builds an outgoing header with defaults. Data
 * returns the packed value for sending.
 */
using SharedClasses;

namespace BaseServer.Core.TL {
    /// <summary>
    /// Custom Protocol Header describing the command type and the command length
    /// </summary>
    public class TLCommandHeader {
        // 8 bytes in size
        // Bit 0 - 7: 		Magic Byte: Must be 1;
        // Bit 8 - 17: 		Command ID (TLCommand);
        // Bit 18:			Flag: This is a request instead of an answer/response;
        // Bit 19 - 34: 	Command ID (Instance) - other id;
        // Bit 35 - 54: 	Command Length - total message length (up to 2^20-1 Bytes = 1 MB);
        // Bit 55: 			Flag: This is a result for a previous command;
        // Bit 56 - 57:		StreamType;
        // Bit 58:			Flag: The message is encrypted;
        // Bit 59 - 63		Reserved;
        private ulong data;

        /// <summary>
        /// The raw value is taken as is, and the magic byte is not checked here.
        /// </summary>
        public TLCommandHeader(ulong data) {
            this.data = data;
        }

        /// <summary>
        /// MsgLength starts at 8, the header's own size, and Result and Encrypted start as true.
        /// Example: command value 3, request true and id 5 give 1 | 3&lt;&lt;8 | 1&lt;&lt;18 |
        /// 5&lt;&lt;19 | 8&lt;&lt;35 | 1&lt;&lt;55 | 1&lt;&lt;58 = 0x04800040002C0301.
        /// </summary>
        internal TLCommandHeader(TLCommandType cmd, bool request, ushort id) {
            this.Command = cmd;
            this.Request = request;
            this.Id = id;
            this.MagicByte = 1;
            this.Result = true;
            this.Reserved = 0;
            this.MsgLength = 8;
            this.Encrypted = true;
        }

        public ulong Data {
            get {
                return this.data;
            }
        }

        /// <summary>
        /// This property is write-only. The setter clears the low 8 bits and then ORs in the value,
        /// so only the low byte of the value is kept.
        /// </summary>
        public uint MagicByte {
            set {
                //Clear bit
                this.data &= ~(0xFFUL << 0);
                //Set bit
                this.data |= ((value & 0xFFUL) << 0);
            }
        }

        public TLCommandType Command {
            get {
                // The field is 10 bits wide, so command values above 1023 lose their high bits
                // when set.
                return (TLCommandType)((this.data >> 8) & 0x03FFUL);
            }
            private set {
                //Clear bit
                this.data &= ~(0x03FFUL << 8);
                //Set bit
                this.data |= (((ulong)value & 0x03FFUL) << 8);
            }
        }

        public bool Request {
            get {
                // Single-bit flags read by shifting the bit down to position 0 and masking with 1.
                if(((this.data >> 18) & 0x01) == 0) {
                    return false;
                } else {
                    return true;
                }
            }
            set {
                if(value) {
                    this.data |= (0x01UL << 18);
                } else {
                    this.data &= ~(0x01UL << 18);
                }
            }
        }

        public ushort Id {
            get {
                // Example: id 5 is stored as 5<<19 = 0x280000, and shifting right by 19 and
                // masking 16 bits gives 5 again. The 16-bit field fits a ushort exactly.
                return (ushort)((this.data >> 19) & 0xFFFFUL);
            }
            set {
                //Clear bit
                this.data &= ~(0xFFFFUL << 19);
                //Set bit
                this.data |= ((value & 0xFFFFUL) << 19);
            }
        }

        public int MsgLength {
            get {
                // The length field is 20 bits wide, so values range from 0 to 1,048,575.
                return (int)((this.data >> 35) & 0x0FFFFFUL);
            }
            set {
                // This check only logs; the value is then stored with just its low 20 bits.
                if(value > 0x0FFFFF - 1) {
                    Logging.LogDebug("Could not set header length to {1}: Maximal length is {0}.", 0x0FFFFFUL, (ulong)value);
                }
                //Clear bit
                this.data &= ~(0x0FFFFFUL << 35);
                //Set bit
                this.data |= (((ulong)value) & 0x0FFFFFUL) << 35;
            }
        }

        public bool Result {
            get {
                if(((this.data >> 55) & 0x01) == 0) {
                    return false;
                } else {
                    return true;
                }
            }
            set {
                if(value) {
                    this.data |= (0x01UL << 55);
                } else {
                    this.data &= ~(0x01UL << 55);
                }
            }
        }

        public TLStreamType StreamType {
            get {
                // The field is 2 bits wide, so only stream type values 0 to 3 can be stored.
                return (TLStreamType)((this.data >> 56) & 0x03UL);
            }
            set {
                //Clear bit
                this.data &= ~(0x03UL << 56);
                //Set bit
                this.data |= (((uint)value & 0x03UL) << 56);
            }
        }

        public bool Encrypted {
            get {
                if(((this.data >> 58) & 0x01) == 0) {
                    return false;
                } else {
                    return true;
                }
            }
            set {
                if(value) {
                    this.data |= (0x01UL << 58);
                } else {
                    this.data &= ~(0x01UL << 58);
                }
            }
        }

        /// <summary>
        /// This property is write-only; the internal constructor uses it to zero the top bits.
        /// </summary>
        public uint Reserved {
            set {
                //Clear bit
                this.data &= ~(0x03FUL << 59);
                //Set bit
                this.data |= (((ulong)value & 0x03FUL) << 59);
            }
        }
    }
}
