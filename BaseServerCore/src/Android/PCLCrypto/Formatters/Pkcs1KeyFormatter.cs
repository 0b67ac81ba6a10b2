/*
 * Encodes RSA parameters as a DER SEQUENCE of INTEGERs in PKCS#1 layout. When the parameters hold
 * a private key this is RSAPrivateKey (version, n, e, d, p, q, dp, dq, qInv); otherwise it is
 * RSAPublicKey (n, e). The integers are first gathered in a separate memory stream, because the
 * outer SEQUENCE header must carry the length of its content. Only then is the whole sequence
 * written to the target stream.
 */
using System.Linq;
using System.IO;

namespace BaseServer.Core.Android.PCLCrypto.Formatters
{
    internal class Pkcs1KeyFormatter : KeyFormatter
    {
        /// <summary>
        /// When true, the modulus, P, Q, DP and InverseQ pass through PrependLeadingZero before
        /// being written. The public exponent, D and DQ are always written as given.
        /// </summary>
        readonly bool prependLeadingZeroOnCertainElements;

        internal Pkcs1KeyFormatter(bool prependLeadingZeroOnCertainElements = false)
        {
            this.prependLeadingZeroOnCertainElements = prependLeadingZeroOnCertainElements;
        }

        /// <summary>
        /// The caller's stream receives nothing until every element is encoded, so an exception
        /// midway leaves it untouched.
        /// </summary>
        protected override void WriteCore(Stream stream, RSAParameters value)
        {
            MemoryStream sequenceStream = new MemoryStream();

            // PKCS#1 puts version 0 first only in the private-key form; the public form starts
            // directly with the modulus.
            if (HasPrivateKey(value))
            {
                // version  
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        new byte[] {0x00}));

            }

            // modulus
            Asn.WriteAsn1Element(sequenceStream,
                new Asn.DataElement(
                    Asn.BerClass.Universal,
                    Asn.BerPC.Primitive,
                    Asn.BerTag.Integer,
                    prependLeadingZeroOnCertainElements ? PrependLeadingZero(value.Modulus) : value.Modulus));

            // exponent
            Asn.WriteAsn1Element(sequenceStream,
                new Asn.DataElement(
                    Asn.BerClass.Universal,
                    Asn.BerPC.Primitive,
                    Asn.BerTag.Integer,
                    value.Exponent));

            // Readers decode these integers by position, so the order d, p, q, dp, dq, qInv must
            // not change and must agree with the version element written above.
            if (HasPrivateKey(value))
            {
                // private exponent
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        value.D));

                // p
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        prependLeadingZeroOnCertainElements ? PrependLeadingZero(value.P) : value.P));

                // q
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        prependLeadingZeroOnCertainElements ? PrependLeadingZero(value.Q) : value.Q));

                // dp
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        prependLeadingZeroOnCertainElements ? PrependLeadingZero(value.DP) : value.DP));

                // dq
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        value.DQ));

                // inverseQ
                Asn.WriteAsn1Element(sequenceStream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Primitive,
                        Asn.BerTag.Integer,
                        prependLeadingZeroOnCertainElements ? PrependLeadingZero(value.InverseQ) : value.InverseQ));

            }

            // The collected integers become the content of one constructed SEQUENCE, which is the
            // only thing written to the caller's stream.
            Asn.WriteAsn1Element(stream,
                    new Asn.DataElement(
                        Asn.BerClass.Universal,
                        Asn.BerPC.Constructed,
                        Asn.BerTag.Sequence,
                        sequenceStream.ToArray()));
        }
    }
}
