#!/usr/bin/env python3
"""Compiles a project's Android Resources folder with aapt and writes its Resource class in C#.

Usage: android_resources.py RESOURCES_DIR MANIFEST_OR_EMPTY NAMESPACE OUT_DIR FRAMEWORK_APK

aapt wants lower-case file names: the files are staged under OUT_DIR/res with lower-case names
(and lower-case references to them), aapt writes OUT_DIR/R.txt, and the C# names take back the
files' own case, as Xamarin's build does. Writes OUT_DIR/Resource.designer.cs.
"""
import os
import re
import shutil
import subprocess
import sys

# aapt resource type -> nested class name of Xamarin's Resource class
CLASSES = {"anim": "Animation", "animator": "Animator", "array": "Array", "attr": "Attribute",
           "bool": "Boolean", "dimen": "Dimension", "plurals": "Plurals"}
REFERENCE = re.compile(r"@(\+?)([a-z]+)/([A-Za-z0-9_.]+)")


def stage(resources, staged):
    """Copies RESOURCES into STAGED with lower-case file names; returns {(type, lower name): name}."""
    names = {}
    files = []
    for kind in sorted(os.listdir(resources)):
        folder = os.path.join(resources, kind)
        if not os.path.isdir(folder):
            continue
        for name in sorted(os.listdir(folder)):
            stem = name.split(".")[0]
            if not kind.startswith("values"):
                names[(kind.split("-")[0], stem.lower())] = stem
            files.append((kind, name))

    def lower_reference(match):
        plus, kind, name = match.groups()
        return "@%s%s/%s" % (plus, kind, name.lower()) if (kind, name.lower()) in names else match.group(0)

    for kind, name in files:
        os.makedirs(os.path.join(staged, kind), exist_ok=True)
        source = os.path.join(resources, kind, name)
        target = os.path.join(staged, kind, name.lower())
        if name.endswith(".xml"):
            with open(source, encoding="utf-8") as f:
                text = REFERENCE.sub(lower_reference, f.read())
            with open(target, "w", encoding="utf-8") as f:
                f.write(text)
        else:
            shutil.copyfile(source, target)
    return names


def generate(symbols, names, namespace):
    """Turns aapt's R.txt lines into the C# Resource class."""
    classes = {}
    for line in symbols:
        kind, rtype, name, value = line.strip().split(" ", 3)
        name = names.get((rtype, name), name)
        if kind == "int[]":
            field = "public static readonly int[] %s = new int[] %s;" % (name, value)
        else:
            field = "public const int %s = %s;" % (name, value)
        classes.setdefault(CLASSES.get(rtype, rtype.capitalize()), []).append(field)
    out = ["// Generated from the aapt symbol list (R.txt) of this project's Resources folder; do not edit.",
           "#pragma warning disable 1591", "namespace " + namespace, "{", "\tpublic partial class Resource", "\t{"]
    for cls in sorted(classes):
        out += ["\t\tpublic partial class " + cls, "\t\t{"]
        out += ["\t\t\t" + field for field in classes[cls]]
        out += ["\t\t}"]
    out += ["\t}", "}", ""]
    return "\n".join(out)


def main(resources, manifest, namespace, out, framework):
    staged = os.path.join(out, "res")
    shutil.rmtree(staged, ignore_errors=True)
    names = stage(resources, staged)
    staged_manifest = os.path.join(out, "AndroidManifest.xml")
    if manifest:
        shutil.copyfile(manifest, staged_manifest)
    else:
        with open(staged_manifest, "w", encoding="utf-8") as f:
            f.write('<manifest xmlns:android="http://schemas.android.com/apk/res/android" package="%s" />\n'
                    % namespace.lower())
    java = os.path.join(out, "java")
    os.makedirs(java, exist_ok=True)
    subprocess.run(["aapt", "package", "-f", "-M", staged_manifest, "-S", staged, "-I", framework,
                    "-J", java, "--output-text-symbols", out], check=True)
    with open(os.path.join(out, "R.txt"), encoding="utf-8") as f:
        code = generate(f, names, namespace)
    with open(os.path.join(out, "Resource.designer.cs"), "w", encoding="utf-8") as f:
        f.write(code)


if __name__ == "__main__":
    try:
        main(*sys.argv[1:])
    except subprocess.CalledProcessError as e:
        sys.exit("aapt failed (exit code %d) on %s" % (e.returncode, sys.argv[1]))
