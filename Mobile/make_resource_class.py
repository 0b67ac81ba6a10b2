#!/usr/bin/env python3
"""Makes the app's Resource class (Resources/Resource.designer.cs) from its resources.

Debian's aapt (packages aapt and android-framework-res) compiles AndroidManifest.xml and
Resources/ against the Android framework's resources and writes R.java; this script turns R.java
into C#: class Mobile.Android.Resource with one nested class of const ints per resource type.
Run it after changing a resource: python3 Mobile/make_resource_class.py
(.ci/run runs it and fails when the file it writes differs from the committed one.)
"""
import os
import re
import subprocess
import sys
import tempfile

HERE = os.path.dirname(os.path.abspath(__file__))
FRAMEWORK = "/usr/share/android-framework-res/framework-res.apk"
OUTPUT = os.path.join(HERE, "Resources", "Resource.designer.cs")


def main():
    with tempfile.TemporaryDirectory() as gen:
        subprocess.run(["aapt", "package", "-f", "-M", os.path.join(HERE, "AndroidManifest.xml"),
                        "-S", os.path.join(HERE, "Resources"), "-I", FRAMEWORK, "-J", gen,
                        # this script's output sits in Resources/ too
                        "--ignore-assets", "!*.cs"], check=True)
        java = open(os.path.join(gen, "R.java")).read()

    types = []  # (type, [(name, id)])
    for line in java.splitlines():
        kind = re.match(r"\s*public static final class (\w+) \{", line)
        entry = re.match(r"\s*public static final int (\w+)=(0x[0-9a-f]+);", line)
        if kind and kind.group(1) != "R":
            types.append((kind.group(1), []))
        elif entry:
            types[-1][1].append((entry.group(1), int(entry.group(2), 16)))

    out = ["// Made by make_resource_class.py from aapt's R.java: do not edit.",
           "namespace Mobile.Android",
           "{",
           "    public partial class Resource",
           "    {"]
    for kind, entries in types:
        if not entries:
            continue
        name = "Attribute" if kind == "attr" else kind[0].upper() + kind[1:]
        out.append("        public partial class " + name)
        out.append("        {")
        for entry, value in entries:
            out.append("            public const int %s = %d; // 0x%08x" % (entry, value, value))
        out.append("        }")
    out += ["    }", "}", ""]
    with open(OUTPUT, "w", newline="\n") as f:
        f.write("\n".join(out))
    print("wrote " + os.path.relpath(OUTPUT))


if __name__ == "__main__":
    sys.exit(main())
