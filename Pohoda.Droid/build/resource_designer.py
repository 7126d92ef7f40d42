#!/usr/bin/env python3
# Makes the Resource constants of the app's Android resources, as the Android build does: Debian's
# aapt compiles Resources/ and AndroidManifest.xml into R.java, which becomes partial classes of
# Pohoda.Droid.Resource. Kinds and ids already written in src/ keep their values (aapt's names for
# them are skipped; ids that src/ lacks are numbered after the largest one there).
# Usage: resource_designer.py <project dir> <work dir> <output .cs>
import os, re, shutil, subprocess, sys

project, work, output = sys.argv[1:4]
res = os.path.join(work, 'res')
shutil.rmtree(res, ignore_errors=True)
names = {}  # (folder kind, lower-case name) -> name as the code spells it
for folder in os.listdir(os.path.join(project, 'Resources')):
    os.makedirs(os.path.join(res, folder))
    for file in os.listdir(os.path.join(project, 'Resources', folder)):
        stem, ext = os.path.splitext(file)
        names[(folder.split('-')[0], stem.lower())] = stem
        shutil.copy(os.path.join(project, 'Resources', folder, file), os.path.join(res, folder, stem.lower() + ext))
gen = os.path.join(work, 'gen')
os.makedirs(gen, exist_ok=True)
subprocess.run(['aapt', 'package', '-f', '-m', '-J', gen, '-M', os.path.join(project, 'AndroidManifest.xml'), '-S', res,
                '-I', '/usr/share/android-framework-res/framework-res.apk'], check=True)
r_java = open(os.path.join(gen, 'pohoda', 'droid', 'R.java')).read()

existing = {}
for root, _, files in os.walk(os.path.join(project, 'src')):
    for file in files:
        if file.lower().startswith('resource') or file.startswith('Pohoda.Droid.Resource'):
            text = open(os.path.join(root, file), encoding='utf-8-sig').read()
            kind = None
            for line in text.splitlines():
                found = re.search(r'class (\w+)', line) or re.search(r'int (\w+) = (\d+);', line)
                if found and found.lastindex == 1:
                    kind = found.group(1)
                elif found:
                    existing.setdefault(kind, {})[found.group(1)] = int(found.group(2))

kinds = {'attr': 'Attribute', 'drawable': 'Drawable', 'mipmap': 'Mipmap', 'layout': 'Layout', 'menu': 'Menu',
         'style': 'Style', 'styleable': 'Styleable', 'anim': 'Animation', 'dimen': 'Dimension', 'color': 'Color',
         'id': 'Id', 'string': 'String', 'bool': 'Boolean'}
folders = {'drawable': 'drawable', 'mipmap': 'mipmap', 'layout': 'layout', 'menu': 'menu', 'anim': 'anim'}
out = ['// Made by build/resource_designer.py from Resources/ and AndroidManifest.xml (aapt); do not edit.',
       'namespace Pohoda.Droid', '{', '\tpublic partial class Resource', '\t{']
for kind, body in re.findall(r'public static final class (\w+) \{(.*?)\n    \}', r_java, re.S):
    if kind not in kinds:
        continue
    name = kinds[kind]
    known = existing.get(name, {})
    next_id = max(known.values(), default=0) + 1
    out.append('\t\tpublic partial class %s\n\t\t{' % name)
    for array_name, values in re.findall(r'public static final int\[\] (\w+) = \{(.*?)\};', body, re.S):
        out.append('\t\t\tpublic static int[] %s = new int[] { %s };' % (array_name, ', '.join(v.strip() for v in values.split(',') if v.strip())))
    for field, value in re.findall(r'public static final int (\w+)\s*=\s*(0x[0-9a-f]+|\d+);', body):
        field = names.get((folders.get(kind), field), field)
        if field in known:
            continue
        if kind == 'id':
            value, next_id = str(next_id), next_id + 1
        out.append('\t\t\tpublic const int %s = %s;' % (field, value))
    out.append('\t\t}')
out += ['\t}', '}']
open(output, 'w').write('\n'.join(out) + '\n')
