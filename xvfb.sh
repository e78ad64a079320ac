# Sourced by test.sh and host.sh: starts an Xvfb of their own and sets DISPLAY to it. Xvfb picks a free
# display and writes its number once it takes clients; if it does not start, its own messages say why.
exec 3< <(exec Xvfb -displayfd 1 -nolisten tcp 2>"$out/xvfb.log")
xvfb=$!
trap 'kill $xvfb 2>/dev/null' EXIT
if ! read -r -t 60 display <&3; then
    echo "Xvfb did not start:" >&2
    cat "$out/xvfb.log" >&2
    exit 1
fi
export DISPLAY=":$display"
