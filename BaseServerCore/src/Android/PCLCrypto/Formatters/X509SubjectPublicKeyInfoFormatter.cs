/*
 * Wraps an RSA public key in the X.509 SubjectPublicKeyInfo structure. This is a SEQUENCE holding
 * an AlgorithmIdentifier (the object identifier in RsaEncryptionObjectIdentifier plus a NULL
 * parameter), followed by a BIT STRING that carries the PKCS#1 key encoding.
 */
using System.IO;

namespace BaseServer.Core.Android.PCLCrypto.Formatters
{
    internal class X509SubjectPublicKeyInfoFormatter : KeyFormatter
    {
        public X509SubjectPublicKeyInfoFormatter()
        {
        }

        protected override void WriteCore(Stream stream, RSAParameters parameters)
        {
            var algNull = new Asn.DataElement(
                Asn.BerClass.Universal,
                Asn.BerPC.Primitive,
                Asn.BerTag.Null,
                new byte[0]);

            var algOid = new Asn.DataElement(
                Asn.BerClass.Universal,
                Asn.BerPC.Primitive,
                Asn.BerTag.ObjectIdentifier,
                RsaEncryptionObjectIdentifier);

            var algSeq = new Asn.DataElement(
                Asn.BerClass.Universal,
                Asn.BerPC.Constructed,
                Asn.BerTag.Sequence,
                new[] { algOid, algNull });

            var keyData = Pkcs1PrependZeros.Write(parameters, false);

            // A BIT STRING's content starts with a count of unused bits. The key fills whole
            // bytes, so that count is 0, supplied by the zero placed in front of keyData.
            var keyElement = new Asn.DataElement(
                Asn.BerClass.Universal,
                Asn.BerPC.Primitive,
                Asn.BerTag.BitString,
                PrependLeadingZero(keyData, true));

            var root = new Asn.DataElement(
                Asn.BerClass.Universal,
                Asn.BerPC.Constructed,
                Asn.BerTag.Sequence,
                new[] { algSeq, keyElement });
            Asn.WriteAsn1Element(stream, root);
        }
    }
}
